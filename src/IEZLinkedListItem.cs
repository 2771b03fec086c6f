/// <summary>
/// Gives an item readable and writable prev and next references of type T, so items can be chained
/// into a doubly linked list through the items themselves.
/// </summary>
public interface IEZLinkedListItem<T> {
  T prev { get; set; }
  T next { get; set; }
}
