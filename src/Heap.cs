/// <summary>
/// Binary heap over a fixed-size array; the item that compares greatest is at the top. Used as the
/// open set of the A* search.
/// </summary>
public class Heap<T> where T : class, IHeapItem<T>
{
	T[] items;
	int count;

	public Heap(int maxSize)
	{
		items = new T[maxSize];
	}

	public int Count
	{
		get { return count; }
	}

	public void Add(T item)
	{
		item.HeapIndex = count;
		items[count] = item;
		count++;
		SortUp(item);
	}

	public T RemoveFirst()
	{
		T first = items[0];
		count--;
		items[0] = items[count];
		items[0].HeapIndex = 0;
		items[count] = null;
		if (count > 0)
		{
			SortDown(items[0]);
		}
		return first;
	}

	/// <summary>Moves an item up after its priority has risen (e.g. a lower path cost).</summary>
	public void UpdateItem(T item)
	{
		SortUp(item);
	}

	public bool Contains(T item)
	{
		int i = item.HeapIndex;
		return i >= 0 && i < count && ReferenceEquals(items[i], item);
	}

	void SortDown(T item)
	{
		while (true)
		{
			int left = item.HeapIndex * 2 + 1;
			int right = left + 1;
			if (left >= count)
			{
				return;
			}
			int best = left;
			if (right < count && items[right].CompareTo(items[left]) > 0)
			{
				best = right;
			}
			if (items[best].CompareTo(item) <= 0)
			{
				return;
			}
			Swap(item, items[best]);
		}
	}

	void SortUp(T item)
	{
		while (item.HeapIndex > 0)
		{
			T parent = items[(item.HeapIndex - 1) / 2];
			if (item.CompareTo(parent) <= 0)
			{
				return;
			}
			Swap(item, parent);
		}
	}

	void Swap(T a, T b)
	{
		items[a.HeapIndex] = b;
		items[b.HeapIndex] = a;
		int index = a.HeapIndex;
		a.HeapIndex = b.HeapIndex;
		b.HeapIndex = index;
	}
}
