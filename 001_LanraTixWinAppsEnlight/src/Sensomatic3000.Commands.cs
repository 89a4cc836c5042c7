using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using LanraTix.CommandInterface;
using LanraTix.DataArchiving;
using LanraTix.DataLogging;
using LanraTix.EventLogging;

namespace LanraTix.WinApps.Enlight
{
    /// <summary>
    /// The main window's part of the command interface: the program's version, the window's
    /// visibility and browsing of the data-log files and the data archive.
    /// </summary>
    public partial class Sensomatic3000
    {
        #region Command Interface

        /// <summary>
        /// Registers the main window's commands and starts the command interface on its port.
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
            try
            {
            }
            catch (SocketException ex)
            {
                mEventLog.AddEvent(this, DortevikEventType.Application, DortevikEventSeverity.Warning,
                    string.Format("The command interface could not listen on port {0}: {1}", manager.Port, ex.Message), DateTime.Now);
            }
        }

        /// <summary>
        /// A command handler that answers with the text answer returns. Fewer fields than
        /// minimumFields (the name included) answer InvalidNumberArguments; a path outside the data
        /// storage path AccessDenied; a missing file or directory InvalidArgument.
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
                catch (IOException ex)
                {
                    responseBytes = Encoding.ASCII.GetBytes(ex.Message);
                    return CommandStatus.InvalidArgument;
                }
            };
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
