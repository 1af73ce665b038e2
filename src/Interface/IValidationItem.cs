namespace LANNOLOR.Amelia.SimulationModule.Interface
{
    public enum ValidationItemType
    {
        Error,
        Warning
    }

    /// <summary>
    /// One engine diagnostic: the item it is about (MUID in LocationTable, at Chainage), its kind
    /// and its text.
    /// </summary>
    public interface IValidationItem
    {
        string MUID { get; }
        double Chainage { get; }
        ValidationItemType Type { get; }
        string LocationTable { get; }
        string Text { get; }
    }
}
