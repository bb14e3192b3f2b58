/*
 * Declares the snapshot and restore pair that rewindable objects expose.
 */
using UnityEngine;

interface ITRObject
{	
	void saveTRObject();
	void loadTRObject(TRObject trObject); 
}
