/*
 * Sort order choice: Asc for ascending, Desc for descending.
 */
using System;

namespace System.Linq
{
	[Serializable]
	public enum OrderingDirection
	{
		Asc,
		Desc
	}
}
