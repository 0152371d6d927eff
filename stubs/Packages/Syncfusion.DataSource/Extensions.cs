// Stand-in for the Syncfusion.DataSource package (not served here): the Syncfusion.DataSource.Extensions
// namespace the app imports, holding the property lookup DataSource groups by.
namespace Syncfusion.DataSource.Extensions
{
    public static class ItemPropertyExtensions
    {
        /// <summary>The value of the named public property of item; null when it has none.</summary>
        public static object GetPropertyValue(this object item, string propertyName)
        {
            if (item == null || string.IsNullOrEmpty(propertyName)) return null;
            var property = item.GetType().GetProperty(propertyName);
            return property?.GetValue(item);
        }
    }
}
