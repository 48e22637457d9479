namespace ER.Shared.Common
{
    /// <summary>
    /// A changed-flag shared by reference: a container hands its own indicator to every item it
    /// holds, so a change anywhere below marks the whole container dirty.
    /// </summary>
    public class CDirtyIndicator
    {
        public CDirtyIndicator()
        {
        }

        public CDirtyIndicator(bool bIsDirty)
        {
            IsDirty = bIsDirty;
        }

        public bool IsDirty { get; set; }
    }

    /// <summary>
    /// A settings object that reports its changes through a dirty indicator its host can replace.
    /// </summary>
    public interface IDirtyIndicatorHost
    {
        CDirtyIndicator DirtyIndicator { get; set; }
    }
}
