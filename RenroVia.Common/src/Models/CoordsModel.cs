/*
 * Holds a latitude and longitude pair as doubles, under lowercase property names.
 */
namespace RenroVia.Common.Models
{
    public class CoordsModel
    {
        public double latitude { get; set; }
        public double longitude { get; set; }
    }
}
