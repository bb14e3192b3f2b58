using UnityEngine;

/// <summary>
/// Fixed-size stack of TRObjects that drops the oldest entry when full. One slot always stays empty
/// to tell full from empty, so it holds at most size − 1 items.
/// </summary>
public class CircularBuffer {

	TRObject[] list;
	int start;
	int end;
	int size;

	//initialize with the max size of the buffer
	public CircularBuffer(int _size) {
		list = new TRObject[_size];
		size = _size;
		start = 0;
		end = 0;
	}

	public void Push(TRObject obj) {
		//buffer is overflowing
		if((end+1) % size == start) {
			//move the front pointer
			start = (start+1) % size;
		}
		//add the object to the end of the list
		list [end] = obj;
		//move end
		end = (end + 1) % size;
	}

	public TRObject Pop() {
		//list is not empty
		if(end != start) {
			//move end backwards
			end = (end - 1 + size) % size;
			//return the last element
			return list [end];
		} else {
			return null;
		}
	}

	public void clear() {
		for(int i = 0; i < size; i++) {
			list[i] = null;
		}
		start = end = 0;
	}

	//number of objects in the buffer
	public int Count {
		get {
			// Adding size handles wraparound. With size 5, start 3 and end 1, the count is (1 − 3
			// + 5) % 5 = 3.
			return (end-start+size) % size;
		}
	}
}
