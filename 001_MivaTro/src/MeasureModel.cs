/*
 * Holds one measurement: a timestamp paired with a numeric value.
 */
namespace MivaTro
{
    public class MeasureModel
    {
        public System.DateTime DateTime { get; set; }
        public double Value { get; set; }
    }
}
