using System.IO;
using System.Threading.Tasks;

namespace Solribex.Presentation.View
{
    /// <summary>
    /// Lets the user pick a shapefile; the app supplies the file picker of its platform.
    /// </summary>
    public abstract class OpenShapeFileDialog
    {
        /// <summary>
        /// Streams of the .shp and .dbf files picked; a null stream when that file was not picked.
        /// </summary>
        public abstract Task<(Stream, Stream)> OpenShapeFileAsync();
    }
}
