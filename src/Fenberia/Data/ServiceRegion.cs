/*
 * Regions whose names match catalog Region attributes and update-server URL paths.
 */
namespace Fenberia.Data
{
    public enum ServiceRegion
    {
        Europe,
        NorthAmerica
    }
}
