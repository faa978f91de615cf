/*
 * Gives the generic multi-dimensional array a concrete serializable type for DinoCell.
 */
using UnityEngine;
using EduUtils.Common;

[System.Serializable()]
public class DinoCellArray : MultiDimensionalArray<DinoCell>
{
	public DinoCellArray (int size) : base (size)
	{

	}
}
