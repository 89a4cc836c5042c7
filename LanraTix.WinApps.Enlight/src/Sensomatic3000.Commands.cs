using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using LanraTix.CommandInterface;
using LanraTix.DataArchiving;
using LanraTix.DataLogging;
using LanraTix.EventLogging;
using LanraTix.Instrumentation.Module;
using LanraTix.Instrumentation.Module.Transducers;

namespace LanraTix.WinApps.Enlight
{
    /// <summary>
    /// The main window's part of the command interface: the program's version, the window's
    /// visibility, the module's connection, the sensors (transducers) with their values, zeroing,
    /// properties and streaming, and browsing of the data-log files and the data archive.
    /// </summary>
    public partial class Sensomatic3000
    {
        #region Command Interface

        /// <summary>
        /// The IDs last handed to the streaming; the same array while the sensors stay the same.
        /// </summary>
        private string[] mStreamedSensorIDs = new string[0];

        /// <summary>
        /// Registers the main window's commands; the configuration starts the command interface.
        /// </summary>
        private void StartCommandInterface()
        {
            var manager = CommandManager.GetInstance();
            manager.AddCommandHandler(new EnlightCommand("#GET_ENLIGHT_VERSION", "Get the version of ENLIGHT.", false, false,
                Answer(1, fields => typeof(Sensomatic3000).Assembly.GetName().Version.ToString())));
            manager.AddCommandHandler(new EnlightCommand("#GET_ENLIGHT_VISIBLE", "Get whether the ENLIGHT window is visible (1) or hidden (0).", true, false,
                Answer(1, fields => Visible ? "1" : "0")));
            manager.AddCommandHandler(new EnlightCommand("#SET_ENLIGHT_VISIBLE", "Show (1) or hide (0) the ENLIGHT window.", true, false,
                Answer(2, SetVisible)));
            manager.AddCommandHandler(new EnlightCommand("#GET_DATA_ARCHIVE_DIRECTORIES", "Get the directories in a directory of the data storage path (tab separated).", false, false,
                Answer(1, fields => string.Join("\t", Directory.GetDirectories(ArchivePath(Argument(fields, 1))).Select(Path.GetFileName)))));
            manager.AddCommandHandler(new EnlightCommand("#GET_DATA_ARCHIVE_FILE_NAMES", "Get the files in a directory of the data storage path that match a pattern, or the files of a date (tab separated).", false, false,
                Answer(1, GetDataArchiveFileNames)));
            manager.AddCommandHandler(new EnlightCommand("#GET_DATA_ARCHIVE_FILE", "Get the text of a file in the data storage path.", false, false,
                Answer(2, fields => File.ReadAllText(ArchivePath(Argument(fields, 1))))));
            manager.AddCommandHandler(new EnlightCommand("#GET_DATA_ARCHIVE_NAMES", "Get the names of the sensors in the data archive, optionally those containing a text (tab separated).", false, false,
                Answer(1, fields => string.Join("\t", DataArchive.GetInstance().GetSensorNames(Argument(fields, 1))))));
            manager.AddCommandHandler(new EnlightCommand("#GET_MODULE_CONNECTED", "Get whether the module is connected (1) or not (0).", true, false,
                Answer(1, fields => ModuleManager.GetInstance().Items[0].IsConnected ? "1" : "0")));
            manager.AddCommandHandler(new EnlightCommand("#SET_MODULE_CONNECTED", "Connect (1) or disconnect (0) the module; answers whether it is connected.", true, false,
                Answer(2, SetModuleConnected)));
            manager.AddCommandHandler(new EnlightCommand("#GET_SENSOR_IDS", "Get the IDs of the sensors (space separated).", false, false,
                Answer(1, fields => string.Join(" ", TransducerManager.GetInstance().GetIDs()))));
            manager.AddCommandHandler(new EnlightCommand("#GET_SENSOR_VALUES", "Get the values of the sensors with the given IDs (space separated, in their order).", false, false,
                Answer(2, fields => string.Join(" ", GetTransducers(fields).Select(t => (t.Current ?? double.NaN).ToString("R", CultureInfo.CurrentCulture))))));
            manager.AddCommandHandler(new EnlightCommand("#SENSOR_ZERO_ALL", "Zero every sensor.", false, false,
                Answer(1, fields => ZeroSensors(TransducerManager.GetInstance().Items))));
            manager.AddCommandHandler(new EnlightCommand("#SENSOR_ZERO_IDS", "Zero the sensors with the given IDs.", false, false,
                Answer(2, fields => ZeroSensors(GetTransducers(fields)))));
            manager.AddCommandHandler(new EnlightCommand("#SENSOR_ZERO_GROUP", "Zero the sensors of a group.", false, false,
                Answer(2, fields => ZeroSensors(TransducerManager.GetInstance().Items.Where(t => t.GroupName.Equals(Argument(fields, 1), StringComparison.CurrentCultureIgnoreCase))))));
            manager.AddCommandHandler(new EnlightCommand("#GET_SENSOR_PROPERTIES", "Get the configuration of each sensor (one per line).", false, false,
                Answer(1, fields => string.Concat(TransducerManager.GetInstance().Items.Select(t => t.Configuration + "\r\n")))));
            manager.AddCommandHandler(new EnlightCommand("#GET_FBG_PROPERTIES", "Get the configuration of each FBG sensor of the module (one per line).", false, false,
                Answer(1, fields => string.Concat(ModuleManager.GetInstance().Items[0].Sensors.Select(s => s.Configuration + "\r\n")))));
            TransducerManager.GetInstance().TransducersUpdated += TransducerManager_TransducersUpdated;
            Disposed += (sender, e) => TransducerManager.GetInstance().TransducersUpdated -= TransducerManager_TransducersUpdated;
        }

        /// <summary>
        /// A command handler that answers with the text answer returns. Fewer fields than
        /// minimumFields (the name included) answer InvalidNumberArguments; a path outside the data
        /// storage path AccessDenied; a missing file or directory, or an unknown sensor ID,
        /// InvalidArgument.
        /// </summary>
        private static EnlightCommandDelegate Answer(int minimumFields, Func<string[], string> answer)
        {
            return (string[] commandFields, out byte[] responseBytes) =>
            {
                if (commandFields.Length < minimumFields)
                {
                    responseBytes = CommandManager.InvalidNumberOfArguments;
                    return CommandStatus.InvalidNumberArguments;
                }
                try
                {
                    responseBytes = Encoding.ASCII.GetBytes(answer(commandFields));
                    return CommandStatus.Success;
                }
                catch (UnauthorizedAccessException ex)
                {
                    responseBytes = Encoding.ASCII.GetBytes(ex.Message);
                    return CommandStatus.AccessDenied;
                }
                catch (Exception ex) when (ex is IOException || ex is KeyNotFoundException)
                {
                    responseBytes = Encoding.ASCII.GetBytes(ex.Message);
                    return CommandStatus.InvalidArgument;
                }
            };
        }

        /// <summary>
        /// Hands each update of the transducers to the streaming: the module's timestamp, and each
        /// transducer's ID and value (NaN without one), in the manager's order.
        /// </summary>
        private void TransducerManager_TransducersUpdated(object sender, ModuleEventArgs e)
        {
            Transducer[] transducers = TransducerManager.GetInstance().Items.ToArray();
            string[] ids = transducers.Select(t => t.ID).ToArray();
            if (!ids.SequenceEqual(mStreamedSensorIDs))
                mStreamedSensorIDs = ids;
            CommandManager.GetInstance().UpdateSensorValues(e.Item.TimeStamp, mStreamedSensorIDs, transducers.Select(t => t.Current ?? double.NaN).ToArray());
        }

        /// <summary>
        /// Connects the first module for "1" unless it is connected, disconnects it for "0";
        /// answers its state.
        /// </summary>
        private static string SetModuleConnected(string[] commandFields)
        {
            DortevikModuleBase module = ModuleManager.GetInstance().Items[0];
            if (commandFields[1] == "1" && !module.IsConnected)
                module.Connect(module.TimeoutInSeconds * 1000);
            else if (commandFields[1] == "0" && module.IsConnected)
                module.Disconnect();
            return module.IsConnected ? "1" : "0";
        }

        /// <summary>
        /// The transducers named by the arguments, in their order; an unknown ID is refused.
        /// </summary>
        private static List<Transducer> GetTransducers(string[] commandFields)
        {
            var transducers = new List<Transducer>();
            for (int i = 1; i < commandFields.Length; i++)
            {
                Transducer transducer = TransducerManager.GetInstance().GetTransducer(commandFields[i]);
                if (transducer == null)
                    throw new KeyNotFoundException(string.Format("Unknown sensor ID '{0}'.", commandFields[i]));
                transducers.Add(transducer);
            }
            return transducers;
        }

        /// <summary>
        /// Takes each transducer's present reading as its reference, as the transducer dialog's
        /// reference button does, so it reads zero from the next update on; one without a value
        /// keeps its reference.
        /// </summary>
        private static string ZeroSensors(IEnumerable<Transducer> transducers)
        {
            foreach (Transducer transducer in transducers.ToList())
            {
                if (transducer.HasValue)
                    transducer.Reference = transducer.Current.Value + transducer.Reference;
            }
            return string.Empty;
        }

        private string SetVisible(string[] commandFields)
        {
            bool visible = (commandFields[1] == "1");
            if (!IsHandleCreated)
                throw new InvalidOperationException("The ENLIGHT window is not open.");
            BeginInvoke(new Action(() => Visible = visible));
            return visible ? "1" : "0";
        }

        /// <summary>
        /// Either a sub path and a pattern (each may be left out: a lone argument with '*' or '?' is
        /// the pattern), or one date: the files of that day in its managed directory, as paths
        /// relative to the data storage path.
        /// </summary>
        private static string GetDataArchiveFileNames(string[] commandFields)
        {
            DateTime date;
            if (commandFields.Length == 2 && DateTime.TryParse(commandFields[1], CultureInfo.CurrentCulture, DateTimeStyles.None, out date))
            {
                string root = ArchivePath(string.Empty);
                string folder = DataLogManager.GetInstance().GetManagedFilePath(date).Replace('\\', Path.DirectorySeparatorChar);
                return string.Join("\t", Directory.GetFiles(folder)
                    .Where(f => File.GetLastWriteTime(f).Date == date.Date || Path.GetFileName(f).Contains(date.ToString("yyyyMMdd")))
                    .Select(f => f.Substring(root.Length).TrimStart(Path.DirectorySeparatorChar)));
            }
            bool patternOnly = (commandFields.Length == 2 && commandFields[1].IndexOfAny(new[] { '*', '?' }) >= 0);
            string subPath = (commandFields.Length < 2 || patternOnly) ? string.Empty : commandFields[1];
            string pattern = patternOnly ? commandFields[1] : (commandFields.Length > 2 ? Argument(commandFields, 2) : "*");
            return string.Join("\t", Directory.GetFiles(ArchivePath(subPath), pattern).Select(Path.GetFileName));
        }

        /// <summary>
        /// The arguments from first on, joined again by single spaces (the request splits at each).
        /// </summary>
        private static string Argument(string[] commandFields, int first)
        {
            return (commandFields.Length > first) ? string.Join(" ", commandFields, first, commandFields.Length - first) : string.Empty;
        }

        /// <summary>
        /// The full path of a sub path of the data storage path; a path outside it is refused.
        /// </summary>
        private static string ArchivePath(string subPath)
        {
            char separator = Path.DirectorySeparatorChar;
            string root = Path.GetFullPath(DataLogManager.GetInstance().LocalDataStoragePath.Replace('\\', separator)).TrimEnd(separator);
            string path = Path.GetFullPath(Path.Combine(root, subPath.Replace('\\', separator).Replace('/', separator).TrimStart(separator))).TrimEnd(separator);
            if (path != root && !path.StartsWith(root + separator, StringComparison.OrdinalIgnoreCase))
                throw new UnauthorizedAccessException(string.Format("'{0}' is outside the data storage path.", subPath));
            return path;
        }

        #endregion //Command Interface
    }
}
