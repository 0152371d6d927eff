using System.Globalization;
using System.Reflection;
using System.Resources;

namespace MelbeTor.Resources
{
    /// <summary>
    /// Typed access to the texts of Resource.resx.
    /// </summary>
    public class Resource
    {
        static ResourceManager resourceManager;

        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                {
                    resourceManager = new ResourceManager("MelbeTor.Resources.Resource", typeof(Resource).GetTypeInfo().Assembly);
                }
                return resourceManager;
            }
        }

        public static CultureInfo Culture { get; set; }

        public static string Accept
        {
            get { return ResourceManager.GetString("Accept", Culture); }
        }

        public static string Cancel
        {
            get { return ResourceManager.GetString("Cancel", Culture); }
        }

        public static string No
        {
            get { return ResourceManager.GetString("No", Culture); }
        }

        public static string Search
        {
            get { return ResourceManager.GetString("Search", Culture); }
        }

        public static string Title
        {
            get { return ResourceManager.GetString("Title", Culture); }
        }

        public static string Yes
        {
            get { return ResourceManager.GetString("Yes", Culture); }
        }

        public static string SourceImageQuestion
        {
            get { return ResourceManager.GetString("SourceImageQuestion", Culture); }
        }

        public static string Events
        {
            get { return ResourceManager.GetString("Events", Culture); }
        }
    }
}
