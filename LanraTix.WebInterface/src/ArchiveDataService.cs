using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.IO;
using System.ServiceModel.Syndication;
using Microsoft.ApplicationServer.Http;
using System.Net.Http;
using System.Net.Http.Headers;
using LanraTix.DataArchiving;

namespace LanraTix.WebInterface
{
    /// <summary>
    /// The service contract for the archive data service.
    /// </summary>
    [ServiceContract]
    public interface IArchiveDataService
    {
        /// <summary>
        /// Gets a collection of the sensors in the specified archive that satsify the call's filter conditions.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="isSummaryIncluded">If true, adds all data points to each sensor.</param>
        /// <returns>The collection of sensors.</returns>
        [OperationContract]
        [WebGet(UriTemplate = "/sensors?filter={filter}&summary={isSummaryIncluded}")]
        HttpResponseMessage<IQueryable<Sensor>> GetSensors(string filter, bool isSummaryIncluded);

        /// <summary>
        /// Gets a collection of the sensors in the specified archive that satsify the call's filter conditions.
        /// </summary>
        /// <param name="name">The sensor name.</param>
        /// <param name="local">If true, specifies that the data will reside on the local file system, and allows for direct access.  Otherwise, the data must be compressed and hashed prior to wire transmission.</param>
        /// <returns>The sensor.</returns>
        [OperationContract]
        [WebGet(UriTemplate = "/sensors/{name}?local={local}")]
        Sensor GetSensor(string name, bool local);


        /// <summary>
        /// Gets the sensor data that satsify the call's parameters.
        /// </summary>
        /// <param name="name">The sensor name.</param>
        /// <param name="delta">The data delta.</param>
        /// <param name="startDateTime">The start date.</param>
        /// <param name="stopDateTime">The stop date.</param>
        /// <param name="local">If true, specifies that the data will reside on the local file system, and allows for direct access.  Otherwise, the data must be compressed and hashed prior to wire transmission.</param>
        /// <returns>The sensor data.</returns>
        [OperationContract]
        [WebGet(UriTemplate = "/sensors/{name}/data?local={local}&delta={delta}&start={startDateTime}&stop={stopDateTime}")]
        HttpResponseMessage<byte[]> GetSensorData(string name, double delta, DateTime startDateTime, DateTime stopDateTime, bool local);

        /// <summary>
        /// Deletes the sensor at the specified index.
        /// </summary>
        /// <param name="name">The sensor name.</param>
        /// <returns>True if the sensor was deleted.</returns>
        [OperationContract]
        [WebInvoke(Method = "DELETE", UriTemplate = "/sensors/{name}")]
        Boolean DeleteSensor(String name);

        /// <summary>
        /// Deletes the specified sensor data.
        /// </summary>
        /// <param name="name">The sensor name.</param>
        /// <param name="startDateTime">The start date.</param>
        /// <param name="stopDateTime">The stop date.</param>
        /// <returns>True if the sensor data was deleted.</returns>
        [OperationContract]
        [WebInvoke(Method = "DELETE", UriTemplate = "/sensors/{name}/data?start={startDateTime}&stop={stopDateTime}")]
        Boolean DeleteSensorData(String name, DateTime startDateTime, DateTime stopDateTime);

        /// <summary>
        /// Creates a set of sensor data points from a CSV string in a stream.
        /// </summary>
        /// <param name="request">The request message which contains a stream of the data.</param>
        /// <param name="cultureName">The culture name.</param>
        /// <returns>The number of data points written.</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/sensors/data?culture={cultureName}")]
        Int32 CreateSensorData(HttpRequestMessage request, String cultureName);
    }

    /// <summary>
    /// A service for providing archived data over the web.
    /// </summary>
    public class ArchiveDataService : IArchiveDataService
    {
        /// <summary>
        /// The default culture's name
        /// </summary>
        const String _DefaultCultureName = "en-US";

        /// <summary>
        /// A reference to the archive being viewed.
        /// </summary>
        DataArchive mDataArchive;


        /// <summary>
        /// Initializes a new instance of the <see cref="ArchiveDataService"/> class.
        /// </summary>
        internal ArchiveDataService()
        {
            // The instance is fetched once per service object, and every operation of this object
            // goes through it.
            mDataArchive = DataArchive.GetInstance();
        }


        /// <summary>
        /// Gets a collection of the sensors in the specified archive that satsify the call's filter conditions.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="isSummaryIncluded">If true, adds all data points to each sensor.</param>
        /// <returns>The collection of sensors.</returns>
        public HttpResponseMessage<IQueryable<Sensor>> GetSensors(String filter, Boolean isSummaryIncluded)
        {
            // AsQueryable only wraps the sensors returned by the archive so the body matches the
            // contract's IQueryable type.
            var sensors = new HttpResponseMessage<IQueryable<Sensor>>(mDataArchive.GetSensors(filter, isSummaryIncluded, false).AsQueryable());

            // Sensors can be deleted or extended through this same service, so clients and proxies
            // are told not to reuse an earlier list.
            sensors.Headers.CacheControl = new CacheControlHeaderValue { NoCache = true };

            return (sensors);
        }

        /// <summary>
        /// Gets a collection of the sensors in the specified archive that satsify the call's filter conditions.
        /// </summary>
        /// <param name="name">The sensor name.</param>
        /// <param name="local">If true, specifies that the data will reside on the local file system, and allows for direct access.  Otherwise, the data must be compressed and hashed prior to wire transmission.</param>
        /// <returns>The sensor.</returns>
        public Sensor GetSensor(String name, Boolean local)
        {
            return (mDataArchive.GetSensor(name, local));
        }

        /// <summary>
        /// Gets the sensor data that satsify the call's parameters.
        /// </summary>
        /// <param name="name">The sensor names.  Multiple names can be delimited by '&amp;'.</param>
        /// <param name="delta">The data delta.</param>
        /// <param name="startDate">The start date.</param>
        /// <param name="stopDateTime">The stop date.</param>
        /// <param name="local">If true, specifies that the data will reside on the local file system, and allows for direct access.  Otherwise, the data must be compressed and hashed prior to wire transmission.</param>
        /// <returns>The sensor data.</returns>
        public HttpResponseMessage<byte[]> GetSensorData(String name, Double delta, DateTime startDate, DateTime stopDateTime, Boolean local)
        {
            // A name such as "a&&b&" gives the two names "a" and "b", because empty pieces are
            // dropped. An empty name gives an empty array, which is passed on as is.
            var names = name.Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries);
            var data = mDataArchive.GetTimestampedDataPoints(names, delta, startDate, stopDateTime, false, local);
            // The cast to object makes this a reference test, so any == operator defined on the
            // result's type is bypassed. A null result becomes an empty byte array, so the body is
            // never null.
            var response = new HttpResponseMessage<byte[]>((object)data == null ? new byte[0] : data.AsBytes());

            // The data for the same range can change after imports or deletes, so the response
            // must not be served from a cache.
            response.Headers.CacheControl = new CacheControlHeaderValue { NoCache = true };

            return (response);
        }

        /// <summary>
        /// Deletes the sensor at the specified index.
        /// </summary>
        /// <param name="name">The sensor name.</param>
        /// <returns>True if the sensor was deleted.</returns>
        public Boolean DeleteSensor(String name)
        {
            return (mDataArchive.DeleteSensor(name));
        }

        /// <summary>
        /// Deletes the specified sensor data.
        /// </summary>
        /// <param name="name">The sensor name.</param>
        /// <param name="startDateTime">The start date.</param>
        /// <param name="stopDateTime">The stop date.</param>
        /// <returns>True if the sensor data was deleted.</returns>
        public Boolean DeleteSensorData(String name, DateTime startDateTime, DateTime stopDateTime)
        {
            return (mDataArchive.DeleteSensorData(name, startDateTime, stopDateTime));
        }

        /// <summary>
        /// Creates a set of sensor data points from a CSV string in a stream.
        /// </summary>
        /// <param name="request">The request message which contains a stream of the data.</param>
        /// <param name="cultureName">The culture name.</param>
        /// <returns>The number of data points written.</returns>
        public Int32 CreateSensorData(HttpRequestMessage request, String cultureName)
        {
            // The whole body is held in memory as one string, so the size of a single import is
            // bounded by available memory.
            String dataAsString = null;

            // StreamReader's default decoding is UTF-8 unless a byte order mark says otherwise.
            // Disposing the reader also closes the request's content stream.
            using (StreamReader reader = new StreamReader(request.Content.ContentReadStream))
            {
                // The body must be fully read before the import begins, because the archive is
                // given a string, not a stream.
                dataAsString = reader.ReadToEnd();
            }

            // A missing or empty culture query value falls back to en-US. A non-empty name is
            // passed through unchanged, even when it is not a known culture.
            return (mDataArchive.ImportDataPoints(dataAsString, String.IsNullOrEmpty(cultureName) ? _DefaultCultureName : cultureName));
        }
    }
}
