/// <summary>
/// A holder that accepts item data placed at a given index.
/// </summary>
public interface ItemOwner
{
    void SetItemInIndex(ItemData itemData, int index);
}
