/*
 * Holds distortion mesh vertices and 16-bit triangle indices, plus separate counts.
 */
using System;
using System.Collections.Generic;

namespace OculusSharp.CAPI
{

	public class DistortionMesh 
	{
		public List<DistortionVertex> VertexData;
		public List<UInt16> IndexData;
		/// <summary>
		/// Set apart from the lists, so nothing here keeps them equal.
		/// </summary>
		public UInt32 VertexCount;
		public UInt32 IndexCount;
	}
}
