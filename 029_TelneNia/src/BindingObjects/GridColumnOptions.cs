namespace TelneNia.BindingObjects
{
    public class GridColumnOptions
    {
        public string FieldName { get; set; }
        public double FieldWidth { get; set; }
        public bool IsVisible { get; set; }
        public int Position { get; set; }

        public int GroupIndex { get; set; }

        public int SortIndex { get; set; }
        /// <summary>
        /// Nullable, so a column can carry no sort direction.
        /// </summary>
        public bool? SortAsc { get; set; }
    }
}
