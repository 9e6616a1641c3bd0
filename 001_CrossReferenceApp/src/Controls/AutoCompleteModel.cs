/*
 * Holds one name and value pair, both set by the constructor and changeable afterwards.
 */
namespace CrossReferenceApp.Controls
{
    public class AutoCompleteModel
    {
        public AutoCompleteModel(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }
        public string Value { get; set; }
    }
}
