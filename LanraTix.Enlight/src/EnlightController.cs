/*
 * Exposes the ENLIGHT server's text commands as typed methods. Each command runs on a dedicated
 * command connection that is opened just before the command and closed right after it. The ASCII
 * reply is decoded into a string, into a bool by testing for exactly "1", or into an array by
 * splitting on spaces, tabs or CRLF. The controller also owns one EnlightDataStream, which gets
 * its own connection to the same address and port. SetConnection replaces both connections
 * together.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;
using System.Diagnostics;

using LanraTix.Enlight.Communication;

namespace LanraTix.Enlight
{
   public class EnlightController
   {
      #region Member Variables

      /// <summary>
      /// These defaults are only published through the static properties for callers to pass in;
      /// the constructor does not apply them itself.
      /// </summary>
      private const int mDefaultPort = 1853;
      private const int mDefaultTimeoutInSeconds = 5;

      /// <summary>
      /// Created once in the constructor and kept for the controller's lifetime. SetConnection
      /// swaps only the stream's connection, not the stream.
      /// </summary>
      private EnlightDataStream mDataStream;
      private IPAddress mIPAddress;
      private int mPort;
      private int mTimeoutInSeconds;

      /// <summary>
      /// Replaced on every SetConnection. ExecuteCommand opens and closes it around each command,
      /// so it is normally closed between calls.
      /// </summary>
      private EnlightTcpConnection mCommandConnection;

      #endregion

      #region Constructors

      /// <summary>
      /// The data stream must exist before SetConnection runs, because CreateConnections passes it
      /// a new connection.
      /// </summary>
      public EnlightController(IPAddress ipAddress, int port, int timeoutInSeconds)
      {
         // If these two lines were swapped, mDataStream would still be null when CreateConnections
         // calls its SetConnection.
         mDataStream = new EnlightDataStream();
         SetConnection(ipAddress, port, timeoutInSeconds);
      }

      #endregion

      #region Public Properties

      private static readonly IPAddress mDefaultIPAddress = IPAddress.Parse("127.0.0.1");
      public static IPAddress DefaultIPAddress { get { return mDefaultIPAddress; } }

      public static int DefaultPort { get { return mDefaultPort; } }
      public static int DefaultTimeoutInSeconds { get { return mDefaultTimeoutInSeconds; } }

      public EnlightDataStream DataStream { get { return mDataStream; } }

      public IPAddress IPAddress { get { return mIPAddress; } }
      public int Port { get { return mPort; } }
      public int TimeoutInSeconds { get { return mTimeoutInSeconds; } }

      #endregion

      #region Private Methods

      /// <summary>
      /// Builds two separate EnlightTcpConnection objects, each with its own socket, so streaming
      /// traffic and command replies never share a socket.
      /// </summary>
      private void CreateConnections(IPAddress ipAddress, int port, int timeoutInSeconds)
      {
         mCommandConnection = new EnlightTcpConnection(ipAddress, port, timeoutInSeconds);

         // Always use a separate data stream connection.
         mDataStream.SetConnection(new EnlightTcpConnection(ipAddress, port, timeoutInSeconds));
      }

      /// <summary>
      /// Only the command connection is opened and closed here. Any other connection passed in is
      /// used in whatever state the caller left it.
      /// </summary>
      private byte[] ExecuteCommand(EnlightTcpConnection connection,
                                    string commandName,
                                    params string[] commandArguments)
      {
         if (connection == mCommandConnection)
         {
            connection.Open();  // Open the connection to the ENLIGHT server.
         }

         // Create the command.
         EnlightCommand command = new EnlightCommand(commandName, commandArguments, connection);

         // Execute the command.
         byte[] response = command.Execute();

         // Closing after every command means the next command starts on a freshly opened TCP
         // connection.
         if (connection == mCommandConnection)
         {
            connection.Close();  // Close the command response connection to the ENLIGHT server.
         }
         return response;
      }

      #endregion

      #region Public Methods

      #region Connection

      /// <summary>
      /// Stores the settings and rebuilds both connections. If the data stream is currently
      /// streaming, its SetConnection stops it and starts it again on the new connection.
      /// </summary>
      public void SetConnection(IPAddress ipAddress, int port, int timeoutInSeconds)
      {
         mIPAddress = ipAddress;
         mPort = port;
         mTimeoutInSeconds = timeoutInSeconds;

         CreateConnections(ipAddress, port, timeoutInSeconds);
      }

      #endregion

      #region General Commands

      public string GetHelp()
      {
         return Encoding.ASCII.GetString(ExecuteCommand(mCommandConnection, "HELP"));
      }

      public string GetVersion()
      {
         return Encoding.ASCII.GetString(ExecuteCommand(mCommandConnection, "GET_ENLIGHT_VERSION"));
      }

      #endregion

      #region Module Commands

      public bool GetModuleConnected()
      {
         // Returns true only when the reply text is exactly "1". A reply of "0", an empty reply or
         // any other text gives false.
         return (Encoding.ASCII.GetString(ExecuteCommand(mCommandConnection, "GET_MODULE_CONNECTED")) == "1");
      }
      public bool SetModuleConnected(bool connect)
      {
         Debug.WriteLine(String.Format("-- ENLIGHT Module {0}...", connect ? "connecting" : "disconnecting"));
         // Sends "1" or "0" as the single argument and reports whether the server replied with
         // exactly "1".
         return (Encoding.ASCII.GetString(ExecuteCommand(mCommandConnection, "SET_MODULE_CONNECTED", connect ? "1" : "0")) == "1");
      }

      #endregion

      #region Enlight Commands

      public bool GetEnlightVisible()
      {
         return (Encoding.ASCII.GetString(ExecuteCommand(mCommandConnection, "GET_ENLIGHT_VISIBLE")) == "1");
      }
      public void SetEnlightVisible(bool visible)
      {
         Debug.WriteLine(String.Format("-- ENLIGHT interface is {0}.", visible ? "visible" : "hidden"));
         // The reply to this command is discarded.
         ExecuteCommand(mCommandConnection, "SET_ENLIGHT_VISIBLE", visible ? "1" : "0");
      }

      #endregion

      #region Sensor Commands

      public string[] GetSensorIDs()
      {
         // The reply is split on single spaces with empty entries removed. Runs of spaces add no
         // blank IDs, and an empty reply gives an empty array.
         string[] ids = Encoding.ASCII.GetString(ExecuteCommand(mCommandConnection, "GET_SENSOR_IDS")).
                                Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
         Debug.WriteLine(String.Format("-- ENLIGHT {0} Sensor IDs were returned.", ids.Length));
         return ids;
      }
      public double[] GetSensorValues(string[] ids)
      {
         // Each ID is sent as its own command argument through the params array. Results come back
         // in reply order, so "1.5 2.25" gives { 1.5, 2.25 }.
         string[] resultStrings = Encoding.ASCII.GetString(ExecuteCommand(mCommandConnection, "GET_SENSOR_VALUES", ids)).
                                       Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
         double[] results = new double[resultStrings.Length];
         for (int i = 0; i < results.Length; i++)
         {
            results[i] = Convert.ToDouble(resultStrings[i]);
         }
         Debug.WriteLine(String.Format("-- ENLIGHT {0} Sensor values were returned.", results.Length));
         return results;
      }

      /// <summary>
      /// The three ZeroSensors overloads choose between zeroing every sensor, a list of IDs, or a
      /// named group.
      /// </summary>
      public void ZeroSensors()
      {
         ExecuteCommand(mCommandConnection, "SENSOR_ZERO_ALL");
      }
      public void ZeroSensors(string[] sensorIDs)
      {
         ExecuteCommand(mCommandConnection, "SENSOR_ZERO_IDS", sensorIDs);
      }
      public void ZeroSensors(string group)
      {
         ExecuteCommand(mCommandConnection, "SENSOR_ZERO_GROUP", group);
      }

      #endregion
            
      #region Archiving Commands

      /// <summary>
      /// The reply is tab-separated and empty entries are dropped, so an empty reply gives an empty
      /// array.
      /// </summary>
      public string[] GetDataArchiveDrectories(string subPath)
      {
         string directories  = Encoding.ASCII.GetString(ExecuteCommand(mCommandConnection, "GET_DATA_ARCHIVE_DIRECTORIES", subPath));
         return (directories.Split(new string[] { "\t" }, StringSplitOptions.RemoveEmptyEntries));
      }

      public string[] GetDataArchiveFileNames(string subPath, string pattern)
      {
         string filenames = Encoding.ASCII.GetString(ExecuteCommand(mCommandConnection, "GET_DATA_ARCHIVE_FILE_NAMES", subPath, pattern));
         return (filenames.Split(new string[] { "\t" }, StringSplitOptions.RemoveEmptyEntries));
      }

      public string[] GetDataArchiveFileNames(DateTime date)
      {
         // ToShortDateString formats the date in the current culture, and it is sent as the only
         // argument instead of a path and a pattern.
         string filenames = Encoding.ASCII.GetString(ExecuteCommand(mCommandConnection, "GET_DATA_ARCHIVE_FILE_NAMES", date.ToShortDateString()));
         return (filenames.Split(new string[] { "\t" }, StringSplitOptions.RemoveEmptyEntries));
      }

      public string GetDataArchiveFile(string subPathAndFilename)
      {
         return Encoding.ASCII.GetString(ExecuteCommand(mCommandConnection, "GET_DATA_ARCHIVE_FILE", subPathAndFilename));
      }

      public string[] GetDataArchiveNames()
      {
         // Passes null as the filter argument.
         return GetDataArchiveNames(null);
      }
      public string[] GetDataArchiveNames(string containsFilter)
      {
         string names = Encoding.ASCII.GetString(ExecuteCommand(mCommandConnection, "GET_DATA_ARCHIVE_NAMES", containsFilter));

         // Empty entries are not removed here, so an empty reply yields one empty string. The
         // names are sorted with the default string comparer, so "b\ta" becomes { "a", "b" }.
         return(names.Split('\t').AsEnumerable().OrderBy(a => a).ToArray());
      }

      #endregion

      #endregion

      #region Format Commands

      /// <summary>
      /// Each CRLF-terminated line of the reply becomes one element, and blank lines are dropped.
      /// </summary>
      public string[] GetSensorProperties()
      {
         return Encoding.ASCII.GetString(ExecuteCommand(mCommandConnection, "GET_SENSOR_PROPERTIES")).
                                Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
      }
      
      public string[] GetFbgProperties()
      {
         return Encoding.ASCII.GetString(ExecuteCommand(mCommandConnection, "GET_FBG_PROPERTIES")).
                                Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
      }

      #endregion

   }
}
