using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Syndication;
using System.ServiceModel.Web;
using System.IO;
using System.Reflection;

namespace LanraTix.WebInterface
{
    /// <summary>
    /// The service contract for the web site.
    /// </summary>
    [ServiceContract]
    public interface IWebServer
    {
        /// <summary>
        /// Gets the default HTML page.
        /// </summary>
        /// <returns>The file.</returns>
        [OperationContract]
        [WebGet(UriTemplate = "/")]
        Stream GetDefault();

        /// <summary>
        /// Gets the file at the specified index.
        /// </summary>
        /// <param name="name">The file name.</param>
        /// <returns>The file in a stream.</returns>
        [OperationContract]
        [WebGet(UriTemplate = "/{name}")]
        Stream GetFile(string name);

        /// <summary>
        /// Gets the file names that are available to the web server.
        /// </summary>
        /// <returns>The file names.</returns>
        [OperationContract]
        [WebGet(UriTemplate = "/Files")]
        String[] GetFileNames();

        /// <summary>
        /// Creates the file at the specified index.
        /// </summary>
        /// <param name="name">The file name.</param>
        /// <param name="stream">The file's contents.</param>
        /// <returns>True if the file was created.</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/Files/{name}")]
        Boolean CreateFile(string name, Stream stream);

        /// <summary>
        /// Updates the file at the specified index.
        /// </summary>
        /// <param name="name">The file name.</param>
        /// <param name="stream">The file's contents.</param>
        /// <returns>True if the file was updated.</returns>
        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/Files/{name}")]
        Boolean UpdateFile(string name, Stream stream);

        /// <summary>
        /// Deletes the file at the specified index.
        /// </summary>
        /// <param name="name">The file name.</param>
        /// <returns>True if the file was deleted.</returns>
        [OperationContract]
        [WebInvoke(Method = "DELETE", UriTemplate = "/Files/{name}")]
        Boolean DeleteFile(string name);
    }

    /// <summary>
    /// A service for providing files over the web.
    /// </summary>
    public class WebServer : IWebServer
    {
        /// <summary>
        /// The default HTML page file name.
        /// </summary>
        private const String _DefaultHtmlPageFileName = "ENLIGHT.html";

        /// <summary>
        /// The default assembly resource path.
        /// </summary>
        private static readonly String _DefaultAssemblyResourcePath;

        /// <summary>
        /// The default file path.
        /// </summary>
        private static readonly String _DefaultFilePath;

        /// <summary>
        /// The static array of assembly resource names.
        /// </summary>
        private static String[] _AssemblyResourceNamesStatic;


        /// <summary>
        /// The type initializer for this class.
        /// </summary>
        static WebServer()
        {
            // Embedded file names are looked up as this prefix, a dot and the file name, for
            // example "LanraTix.WebInterface.ENLIGHT.html".
            _DefaultAssemblyResourcePath = "LanraTix.WebInterface";
            // Files on disk live under the common application data folder, which is shared by all
            // users of the machine.
            _DefaultFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"LanraTix\ENLIGHT\Web");

            // The resource list cannot change while the process runs, so it is read once for all
            // instances.
            _AssemblyResourceNamesStatic = Assembly.GetExecutingAssembly().GetManifestResourceNames();

            // This runs inside the type initializer. If the directory cannot be created, every
            // later use of WebServer throws TypeInitializationException.
            if (!Directory.Exists(_DefaultFilePath))
            {
                Directory.CreateDirectory(_DefaultFilePath);
            }
        }


        /// <summary>
        /// Gets the content type from file extension.
        /// </summary>
        /// <param name="extension">The extension.</param>
        /// <returns>The content type.</returns>
        private String GetContenTypeFromFileExtension(String extension)
        {
            // Extensions not listed below leave the content type null. The match is
            // case-sensitive, so ".HTML" also gives null.
            String contentType = null;   

            switch (extension)
            {
                case ".html":
                case ".htm":
                // Names without an extension, including an empty name, are served as HTML.
                case "":
                    contentType = "text/html";
                    break;

                case ".css":
                    contentType = "text/css";
                    break;

                case ".js":
                    contentType = "application/javascript";
                    break;

                case ".xap":
                    contentType = "application/x-silverlight-2";
                    break;

                case ".swf":
                    contentType = "application/x-shockwave-flash";
                    break;

                case ".gif":
                    contentType = "image/gif";
                    break;

                case ".jpeg":
                case ".jpg":
                    contentType = "image/jpeg";
                    break;

                case ".bmp":
                    contentType = "image/bmp";
                    break;

                case ".png":
                    contentType = "image/png";
                    break;

                case ".tif":
                case ".tiff":
                    contentType = "image/tiff";
                    break;
            }

            return (contentType);
        }

        /// <summary>
        /// Gets the full path of the named file within the default file path.
        /// </summary>
        /// <param name="name">The file name.</param>
        /// <returns>The full path, or null if the name refers to a location outside the default file path.</returns>
        private static String GetFilePath(String name)
        {
            // GetFullPath resolves ".." segments, so the check below compares the location
            // actually reached. It throws ArgumentException for names with invalid path
            // characters.
            String basePath = Path.GetFullPath(_DefaultFilePath);
            // The trailing separator stops a sibling folder such as "Web2" from passing as being
            // inside "Web".
            String prefix = basePath.EndsWith(Path.DirectorySeparatorChar.ToString()) ? basePath : basePath + Path.DirectorySeparatorChar;
            // A rooted name makes Combine return that name alone. For example, "C:\x.txt" resolves
            // to C:\x.txt, which then fails the prefix test.
            String path = Path.GetFullPath(Path.Combine(basePath, name ?? String.Empty));

            // An empty name resolves to the base folder itself, which lacks the trailing
            // separator, so it also yields null. The comparison ignores case to match the Windows
            // file system.
            return (path.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) ? path : null);
        }


        /// <summary>
        /// Gets the file at the specified index.
        /// </summary>
        /// <param name="name">The file name.</param>
        /// <returns>The file in a stream.</returns>
        public Stream GetFile(String name)
        {
            // The result stays null when neither an embedded resource nor a file on disk matches.
            Stream fileStream = null;

            // Determine the mime type of the response.
            WebOperationContext.Current.OutgoingResponse.ContentType = GetContenTypeFromFileExtension(Path.GetExtension(name ?? String.Empty));

            // See if the file exists in the assembly.
            String assemblyPath = String.Format("{0}.{1}", _DefaultAssemblyResourcePath, String.IsNullOrEmpty(name) ? _DefaultHtmlPageFileName : name);
            // Embedded resources are checked first, so an embedded file hides a disk file of the
            // same name.
            if (_AssemblyResourceNamesStatic.Contains(assemblyPath, StringComparer.CurrentCultureIgnoreCase))
            {
                fileStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(assemblyPath);
            }

            // See if the file exists in the default file path.
            else
            {
                // Only names that resolve inside the web folder are opened. Anything else leaves
                // the stream null.
                String path = GetFilePath(name);
                if (path != null && File.Exists(path))
                {
                    fileStream = File.OpenRead(path);
                }
            }

            return (fileStream);
        }

        /// <summary>
        /// Gets the file names that are available to the web server.
        /// </summary>
        /// <returns>The file names.</returns>
        public String[] GetFileNames()
        {
            // Only file names directly in the web folder are listed. Subfolders and embedded
            // resources are not included.
            return (Directory.GetFiles(_DefaultFilePath).Select(p => Path.GetFileName(p)).ToArray());
        }

        /// <summary>
        /// Creates the file at the specified index.
        /// </summary>
        /// <param name="name">The file name.</param>
        /// <param name="stream">The file's contents.</param>
        /// <returns>True if the file was created.</returns>
        public Boolean CreateFile(string name, Stream stream)
        {
            Boolean isFileCreated = false;
            String path = GetFilePath(name);

            // File.Create would overwrite an existing file, so this check is what makes CreateFile
            // refuse existing names.
            if (path != null && !File.Exists(path))
            {
                using (FileStream fileStream = File.Create(path))
                {
                    stream.CopyTo(fileStream);
                    fileStream.Close();
                    isFileCreated = true;
                }
            }

            return (isFileCreated);
        }

        /// <summary>
        /// Updates the file at the specified index.
        /// </summary>
        /// <param name="name">The file name.</param>
        /// <param name="stream">The file's contents.</param>
        /// <returns>True if the file was updated.</returns>
        public Boolean UpdateFile(string name, Stream stream)
        {
            Boolean isFileUpdated = false;
            String path = GetFilePath(name);

            // UpdateFile never creates a file. A name that does not exist returns false.
            if (path != null && File.Exists(path))
            {
                // FileMode.Create truncates the existing file, so shorter new content leaves none
                // of the old bytes behind.
                using (FileStream fileStream = new FileStream(path, FileMode.Create))
                {
                    stream.CopyTo(fileStream);
                    fileStream.Close();
                    isFileUpdated = true;
                }
            }

            return (isFileUpdated);
        }

        /// <summary>
        /// Deletes the file at the specified index.
        /// </summary>
        /// <param name="name">The file name.</param>
        /// <returns>True if the file was deleted.</returns>
        public Boolean DeleteFile(string name)
        {
            Boolean isFileDeleted = false;
            String path = GetFilePath(name);

            // A missing file returns false rather than letting File.Delete report anything.
            if (path != null && File.Exists(path))
            {
                File.Delete(path);
                isFileDeleted = true;
            }

            return (isFileDeleted);
        }


        /// <summary>
        /// Gets the default HTML page.
        /// </summary>
        /// <returns>The file.</returns>
        public Stream GetDefault()
        {
            // The default page's ".html" extension gives it the text/html content type.
            return (GetFile(_DefaultHtmlPageFileName));
        }
    }
}
