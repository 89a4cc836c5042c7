/*
 * Runs a background thread that keeps a streaming connection open, configures streaming on the
 * server, and decodes binary sensor frames and event messages into collections that callers drain.
 * Start sets the enabled flag and launches the thread. Stop clears the flag, waits for the thread
 * in 50 ms slices up to a timeout, and then aborts it. Any exception in the loop closes the
 * connection and pauses for 500 ms; the next pass reopens the connection and sends the current
 * settings again, so setting changes only take effect on a reconnect. The frame and event
 * collections are shared with callers under mStreamingDataLock, and each Get method swaps in an
 * empty collection and returns the old one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using System.Threading;
using System.Diagnostics;

using LanraTix.Enlight.Communication;

namespace LanraTix.Enlight
{
   /// <summary>
   /// One decoded sensor frame. Its values are in the order of SensorIDCollection at the time the
   /// frame was read.
   /// </summary>
   public class EnlightStreamingDataSet
   {
      #region Member Variables

      /// <summary>
      /// The server's time stamp from the frame. The local-time conversion treats it as seconds.
      /// </summary>
      private double mNativeTimestamp;
      /// <summary>
      /// Derived as the local start time plus the native time elapsed since the first received
      /// value, not read from the local clock per frame.
      /// </summary>
      private DateTime mLocalTimestamp;
      private float[] mSensorValues;

      #endregion

      #region Constructors

      internal EnlightStreamingDataSet(float[] sensorValues, double nativeTimestamp, DateTime localTimestamp)
      {
         mSensorValues = sensorValues;
         mNativeTimestamp = nativeTimestamp;
         mLocalTimestamp = localTimestamp;
      }

      #endregion

      #region Public Properties

      public float[] SensorValues { get { return mSensorValues; } }
      public double NativeTimestamp { get { return mNativeTimestamp; } }
      public DateTime LocalTimeStamp { get { return mLocalTimestamp; } }

      #endregion
   }

   /// <summary>
   /// Backed by a byte and filled by casting byte 0 of an event payload directly, so any byte value
   /// is accepted, including combined or undefined bits.
   /// </summary>
   [Flags]
   public enum EnlightEventSeverity : byte
   {
      Information = 0x00000001,
      Warning     = 0x00000002,
      Alarm       = 0x00000004
   };

   /// <summary>
   /// Filled by casting byte 1 of an event payload directly, so undefined values are accepted as
   /// well.
   /// </summary>
   [Flags]
   public enum EnlightEventType : byte
   {
      Application = 0x00000001,
      Instrument  = 0x00000002,
      Sensor      = 0x00000004
   }

   /// <summary>
   /// The internal constructors mean only this library creates these collections; callers receive
   /// them from the Get methods.
   /// </summary>
   public class EnlightEventCollection : Collection<EnlightEvent>
   {
      internal EnlightEventCollection() : base() { }
   }
   public class EnlightStreamingDataSetCollection : Collection<EnlightStreamingDataSet>
   {
      internal EnlightStreamingDataSetCollection() : base() { }
   }

   public class EnlightDataStream
   {
      #region Member Variables

      /// <summary>
      /// Stop timeout used when SetConnection has to restart streaming.
      /// </summary>
      private const int mDefaultStopTimeoutInSeconds = 5;
      /// <summary>
      /// Stop polls Join in slices of this length until its overall deadline passes.
      /// </summary>
      private const int mDefaultThreadJoinTimeoutInMilliseconds = 50;

      /// <summary>
      /// Sensor frame layout: an 8-byte double time stamp at offset 0, then one 4-byte float per
      /// sensor starting at offset 8. With 3 sensors the floats sit at 8, 12 and 16, so the frame
      /// needs at least 20 bytes.
      /// </summary>
      private const int mDefaultSensorTimeStampOffset = 0;
      private const int mDefaultSensorTimeStampWidth = 8;
      private const int mDefaultSensorDataOffset = mDefaultSensorTimeStampOffset + mDefaultSensorTimeStampWidth;
      private const int mDefaultSensorDataWidth = 4;
      /// <summary>
      /// Event payload layout: a severity byte at 0, a type byte at 1, and ASCII description text
      /// from offset 2 onward.
      /// </summary>
      private const int mDefaultEventSeverityOffset = 0;
      private const int mDefaultEventTypeOffset = 1;
      private const int mDefaultEventDescriptionOffset = 2;

      /// <summary>
      /// Replaced by SetConnection. The streaming thread opens it, reads from it and closes it.
      /// </summary>
      private EnlightTcpConnection mStreamingConnection;
      private Thread mStreamingDataThread;

      // Streaming settings.
      private bool mStreamingEnabled = false;
      /// <summary>
      /// These settings are read only when the thread connects or reconnects, so changing them
      /// while streaming has no effect until the next reconnect.
      /// </summary>
      private bool mSensorDataEnabled = false;
      /// <summary>
      /// Its count at connect time sets the configured IDs, and its count at read time sets how
      /// many floats are decoded from each frame.
      /// </summary>
      private Collection<string> mSensorNames = new Collection<string>();
      /// <summary>
      /// Sent as a decimal string in SET_STREAMING_SENSOR_DIVIDER on each connect.
      /// </summary>
      private int mSensorDivider = 1;
      private bool mEventDataEnabled = false;

      // Streaming data.
      private EnlightStreamingDataSetCollection mEnlightStreamingDataSetCollection = new EnlightStreamingDataSetCollection();
      /// <summary>
      /// Both collections are filled only by the streaming thread under mStreamingDataLock, and are
      /// swapped out by GetStreamingSensorData and GetStreamingEventData under the same lock.
      /// </summary>
      private EnlightEventCollection mEnlightEventCollection = new EnlightEventCollection();
      
      // Synchronization
      private object mStreamingDataLock = new object();

      #endregion

      #region Constructors

      /// <summary>
      /// Created by EnlightController, which supplies a connection through SetConnection; Start
      /// needs that connection to be set.
      /// </summary>
      internal EnlightDataStream()
      {
      }

      #endregion

      #region Public Properties

      public bool StreamingEnabled { get { return mStreamingEnabled; } }

      public bool SensorDataEnabled { get { return mSensorDataEnabled; } set { mSensorDataEnabled = value; } }
      public Collection<string> SensorIDCollection { get { return mSensorNames; } }
      public int SensorDivider { get { return mSensorDivider; } set { mSensorDivider = value; } }

      public bool EventDataEnabled { get { return mEventDataEnabled; } set { mEventDataEnabled = value; } }

      #endregion

      #region Private Methods

      /// <summary>
      /// Body of the streaming thread. It loops while mStreamingEnabled is true, reconnecting and
      /// reconfiguring as needed, and disables streaming and closes the connection on the way out.
      /// </summary>
      private void ReceiveStreamingData()
      {
         // Streaming command and data.
         EnlightCommand command = null;
         // The last configuration command object, for SET_STREAMING_ENABLED, is kept and used for
         // every later Receive. Its CommandResponseType and CommandResponseLength describe the
         // most recently received payload.
         byte[] data = null;

         double nativeTimeStamp;

         // This pair links server time to local time. It is reset on every reconnect so local time
         // stamps follow the current session.
         double startNativeTimeStamp = 0;
         DateTime startLocalTimestamp = DateTime.Now;

         // The flag is checked only between iterations, so a Receive that is blocked can delay
         // exit until data arrives or the socket's receive timeout expires.
         while (mStreamingEnabled)
         {
            try
            {
               // The streaming connection is not be connected, so try to reconnect.
               if (!mStreamingConnection.IsConnected)
               {
                  // A failed Open does not throw, so the loop tries again at once without the 500
                  // ms pause. Each attempt can take up to the connection timeout.
                  if (mStreamingConnection.Open())
                  {
                     Debug.WriteLine("-- ENLIGHT Streaming connection opened.");

                     // Clear existing streaming data.
                     lock (mStreamingDataLock)
                     {
                        // Frames still queued from before the reconnect are dropped, because their
                        // local times were based on the previous start stamps.
                        mEnlightStreamingDataSetCollection.Clear();
                     }

                     // Send sensor ID configuration command.
                     string[] ids = new string[SensorIDCollection.Count];
                     // The ID collection is copied into an array, and the array is sent as the
                     // arguments of the ID configuration command.
                     SensorIDCollection.CopyTo(ids, 0);
                     command = new EnlightCommand("SET_STREAMING_SENSOR_IDS", ids, mStreamingConnection);
                     // Configuration is sent in this order: sensor IDs, divider, sensor enable,
                     // event enable, and last streaming enable.
                     command.Execute();

                     // Send sensor data divider configuration command.
                     command = new EnlightCommand("SET_STREAMING_SENSOR_DIVIDER", new string[] { mSensorDivider.ToString() }, mStreamingConnection);
                     command.Execute();

                     // Send sensor data enable command.
                     command = new EnlightCommand("SET_STREAMING_SENSOR_ENABLED", new string[] { mSensorDataEnabled ? "1" : "0" }, mStreamingConnection);
                     command.Execute();

                     // Send event data enable command.
                     command = new EnlightCommand("SET_STREAMING_EVENT_ENABLED", new string[] { mEventDataEnabled ? "1" : "0" }, mStreamingConnection);
                     command.Execute();

                     // Send enable streaming command.
                     command = new EnlightCommand("SET_STREAMING_ENABLED", new string[] { "1" }, mStreamingConnection);
                     // After streaming is enabled, the first received payload is read as the
                     // reference native time stamp. The local clock is sampled just before it to
                     // anchor later conversions.
                     command.Execute();

                     // Determine the local time when streaming starts.
                     startLocalTimestamp = DateTime.Now;

                     // Receive the first data which sets the native time stamp.
                     startNativeTimeStamp = BitConverter.ToDouble(command.Receive(), 0);

                     Debug.WriteLine("-- ENLIGHT Streaming enabled.");
                  }
               }

               // If the streaming connection is connected, then read the stream.
               if (mStreamingConnection.IsConnected)
               {
                  // A new array is allocated for each frame, so each data set added to the
                  // collection keeps its own values.
                  float[] sensorData = new float[SensorIDCollection.Count];
                  
                  // Receive the streaming data.
                  data = command.Receive();
                  // A payload of any other response type is received and then ignored.
                  if (command.CommandResponseType == EnlightResponseType.SensorData)
                  {
                     // Decode the sensor time stamp.
                     nativeTimeStamp = BitConverter.ToDouble(data, 0);

                     // The index i walks the sensors while o walks the byte offsets: sensor 0 is
                     // read at 8, sensor 1 at 12, and so on in 4-byte steps.
                     for (int i = 0, o = mDefaultSensorDataOffset; i < sensorData.Length; i++)
                     {
                        // Decode the sensor data.
                        sensorData[i] = BitConverter.ToSingle(data, o);
                        o += mDefaultSensorDataWidth;
                     }

                     // Save the streaming data to a collection for later use.
                     lock (mStreamingDataLock)
                     {
                        // Example: with a start native time of 1000.0, a start local time of
                        // 12:00:00, and a frame stamped 1000.25, the frame's local time is
                        // 12:00:00.250.
                        mEnlightStreamingDataSetCollection.Add(new EnlightStreamingDataSet(sensorData,
                                                                                           nativeTimeStamp,
                                                                                           startLocalTimestamp.AddSeconds(nativeTimeStamp - startNativeTimeStamp)));
                     }
                  }
                  else if (command.CommandResponseType == EnlightResponseType.EventData)
                  {
                     // Decode types and descriptions.
                     string eventDescription = Encoding.ASCII.GetString(data, 2, command.CommandResponseLength - 2);

                     // The parse expects an opening character, a date and time, then ')', three
                     // separator characters and the message. The date text goes through
                     // DateTime.Parse and the message starts four characters after ')'.
                     lock (mStreamingDataLock)
                     {
                        try
                        {
                           mEnlightEventCollection.Add(new EnlightEvent((EnlightEventType)data[1],
                                                                        (EnlightEventSeverity)data[0],
                                                                        DateTime.Parse(
                                                                          eventDescription.Substring(1, eventDescription.IndexOf(')') - 1)),
                                                                        eventDescription.Substring(
                                                                          eventDescription.IndexOf(')') + 4)));

                        }
                        catch(Exception)
                        {
                           // Used when the description has no ')' (Substring then gets a negative
                           // length), when the date text does not parse, or when the text is too
                           // short. In that case the local current time and the whole description
                           // are stored.
                           mEnlightEventCollection.Add(new EnlightEvent((EnlightEventType)data[1],
                                                                        (EnlightEventSeverity)data[0],
                                                                         DateTime.Now,
                                                                        eventDescription));
                        }
                     }            
                  }
               }
            }
            catch (Exception e)
            {
               // Write exception to the log
               Debug.WriteLine(String.Format("-- ENLIGHT Streaming threw an exception:\r\n{0}\r\n{1}",
                                             EnlightException.GetAllMessages(e),
                                             e.StackTrace));

               // Close old connections
               mStreamingConnection.Close();
               // The next pass of the loop reopens the connection and sends the full configuration
               // again.
               Debug.WriteLine("-- ENLIGHT Streaming connection closed.");

               // Wait before trying to connect or reconnect.
               Thread.Sleep(500);
            }
         }

         // Streaming is no longer enabled. Shut down if it was actively streaming.
         if (mStreamingConnection.IsConnected)
         {
            // Shutdown path: it tries to send the disable command, logs a failure instead of
            // throwing, and then closes the connection.
            try
            {
               try
               {
                  // Disable streaming.
                  command = new EnlightCommand("SET_STREAMING_ENABLED", new string[] { "0" }, mStreamingConnection);
                  command.Execute();
                  Debug.WriteLine("-- ENLIGHT Streaming disabled.");
               }
               catch (Exception e)
               {
                  // Write exception to the log
                  Debug.WriteLine(String.Format("-- ENLIGHT Streaming threw an exception while being disabled:\r\n{0}\r\n{1}",
                                                   EnlightException.GetAllMessages(e),
                                                   e.StackTrace));
               }
            }
            finally
            {
               // Runs even when the disable command failed, so a connection that is still open is
               // closed before the thread exits.
               if (mStreamingConnection != null && mStreamingConnection.IsConnected)
               {
                  // Always close active connections.
                  mStreamingConnection.Close();
                  Debug.WriteLine("-- ENLIGHT Streaming connection closed.");
               }
            }
         }

         Debug.WriteLine("-- ENLIGHT Streaming exiting.");
      }

      #endregion

      #region Internal Methods

      /// <summary>
      /// The old connection is used by the running thread, so streaming is stopped for up to the
      /// default timeout before the swap and restarted afterwards on a new thread.
      /// </summary>
      internal void SetConnection(EnlightTcpConnection streamingConnection)
      {
         // If streaming and a new connection connection is set, you need to stop streaming and start streaming to update the streaming connection.
         bool wasStreamingEnabled = mStreamingEnabled;
         if (mStreamingEnabled)
         {
            Stop(mDefaultStopTimeoutInSeconds);
         }

         // Update the streaming connection.
         mStreamingConnection = streamingConnection;
         Debug.WriteLine("-- ENLIGHT Data Streaming connection updated.");

         // If it was streaming before the connection was updated, start streaming.
         if (wasStreamingEnabled)
         {
            Start();
         }
      }

      #endregion

      #region Public Methods

      /// <summary>
      /// The flag is set before the thread starts, so the loop's first check sees true. A
      /// connection must already have been supplied through SetConnection.
      /// </summary>
      public void Start()
      {
         mStreamingEnabled = true;

         mStreamingDataThread = new Thread(new ThreadStart(ReceiveStreamingData));
         mStreamingDataThread.Name = "ENLIGHT Receive Streaming Data";
         mStreamingDataThread.IsBackground = true;
         mStreamingDataThread.Start();
         Debug.WriteLine("-- ENLIGHT Streaming started.");
      }

      /// <summary>
      /// Example: with a timeout of 5 seconds, this makes about 100 Join attempts of 50 ms before
      /// it falls back to Abort. Calling it when streaming is not enabled does nothing.
      /// </summary>
      public void Stop(int timeoutInSeconds)
      {
         if (mStreamingEnabled)
         {
            bool threadStopped = false;
            mStreamingEnabled = false;  // Indicate that the data thread should terminate.

            // Loop waiting for the data thread to gracefully terminate.
            DateTime endTime = DateTime.Now.AddSeconds(timeoutInSeconds);
            while (!threadStopped && DateTime.Now < endTime)
            {
               // Join returns true once the thread has exited, which ends the loop early.
               if (!(threadStopped = mStreamingDataThread.Join(mDefaultThreadJoinTimeoutInMilliseconds)))
               {
                  // Wait for the data thread to stop if the timeout has not expired.
               }
            }

            // If the data thread is still not terminated, then abort it.
            if (!threadStopped)
            {
               // An aborted thread skips its own shutdown path, so the disable command and the
               // close in ReceiveStreamingData do not run.
               mStreamingDataThread.Abort();
            }

            Debug.WriteLine(threadStopped ? "-- ENLIGHT Streaming stopped." : "-- ENLIGHT Streaming aborted.");
         }
      }

      /// <summary>
      /// Returns every frame received since the previous call, and a new empty collection takes
      /// over for later frames. The returned collection belongs to the caller, and the thread no
      /// longer adds to it.
      /// </summary>
      public EnlightStreamingDataSetCollection GetStreamingSensorData()
      {
         EnlightStreamingDataSetCollection endCollection;
         lock (mStreamingDataLock)
         {
            // Get a reference to the current collection.
            endCollection = mEnlightStreamingDataSetCollection;
            // Create a new collection.
            mEnlightStreamingDataSetCollection = new EnlightStreamingDataSetCollection();
            // Return the end collection for processing.
            return endCollection;
         }
      }

      /// <summary>
      /// Returns every event received since the previous call, swapped out under the same lock the
      /// streaming thread uses when adding events.
      /// </summary>
      public EnlightEventCollection GetStreamingEventData()
      {
         EnlightEventCollection endCollection;
         lock (mStreamingDataLock)
         {
            // Get a reference to the current collection.
            endCollection = mEnlightEventCollection;
            // Create a new collection.
            mEnlightEventCollection = new EnlightEventCollection();
            // Return the end collection for processing.
            return endCollection;
         }
      }

      #endregion
   }
}
