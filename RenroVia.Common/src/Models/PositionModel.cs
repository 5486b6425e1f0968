/*
 * Wraps a single CoordsModel under the property name coords.
 */
namespace RenroVia.Common.Models
{
    public class PositionModel
    {
        public CoordsModel coords { get; set; }
    }
}
