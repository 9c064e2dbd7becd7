using System;

/// <summary>
/// An item that a Heap can order: it compares itself with others (greater = nearer the top) and
/// keeps its own slot in the heap.
/// </summary>
public interface IHeapItem<T> : IComparable<T>
{
	int HeapIndex { get; set; }
}
