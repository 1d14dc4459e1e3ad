// Stand-in for vvvv's plug-in interface (VVVV.PluginInterfaces, VVVV.Core, VVVV.Utils), which no registry serves:
// the types and members that the OVRDevice plug-ins use, and no more.
using System;
using System.Globalization;

namespace VVVV.PluginInterfaces.V1
{
	/// <summary>
	/// A node that the host evaluates once a frame.
	/// </summary>
	public interface IPluginEvaluate
	{
		/// <summary>
		/// Called once a frame; SpreadMax is the largest slice count of the inputs.
		/// </summary>
		void Evaluate(int SpreadMax);
	}
}

namespace VVVV.PluginInterfaces.V2
{
	/// <summary>
	/// Marks the class that the host creates as a node.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class PluginInfoAttribute : Attribute
	{
		public string Name { get; set; }
		public string Category { get; set; }
		public string Version { get; set; }
		public string Help { get; set; }
		public string Tags { get; set; }
	}

	/// <summary>
	/// Marks a field that the host gives a spread: a pin of the node.
	/// </summary>
	public abstract class PinAttribute : Attribute
	{
		protected PinAttribute(string name)
		{
			Name = name;
		}

		public string Name { get; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class InputAttribute : PinAttribute
	{
		public InputAttribute(string name) : base(name)
		{
		}

		/// <summary>
		/// The value of the pin's one slice until something else is set.
		/// </summary>
		public double DefaultValue { get; set; }

		/// <summary>
		/// True only on the frame it was set, then false.
		/// </summary>
		public bool IsBang { get; set; }

		public bool IsSingle { get; set; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class OutputAttribute : PinAttribute
	{
		public OutputAttribute(string name) : base(name)
		{
		}
	}

	/// <summary>
	/// The slices of a pin; the indexer wraps around the slice count.
	/// </summary>
	public interface ISpread<T>
	{
		int SliceCount { get; set; }
		T this[int index] { get; set; }
	}

	public interface IDiffSpread<T> : ISpread<T>
	{
		/// <summary>
		/// True when the slices differ from the frame before.
		/// </summary>
		bool IsChanged { get; }
	}
}

namespace VVVV.Core.Logging
{
	public enum LogType
	{
		Debug,
	}

	public interface ILogger
	{
		void Log(LogType logType, string message);
	}
}

namespace VVVV.Utils.VMath
{
	public struct Vector2D
	{
		public double x, y;

		public override string ToString()
		{
			return VectorText.Of(x, y);
		}
	}

	public struct Vector3D
	{
		public double x, y, z;

		public Vector3D(double x, double y, double z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public override string ToString()
		{
			return VectorText.Of(x, y, z);
		}
	}

	public struct Vector4D
	{
		public double x, y, z, w;

		public Vector4D(double x, double y, double z, double w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public override string ToString()
		{
			return VectorText.Of(x, y, z, w);
		}
	}

	static class VectorText
	{
		/// <summary>
		/// "(x, y, …)", each component to seven significant digits.
		/// </summary>
		public static string Of(params double[] components)
		{
			return "(" + string.Join(", ", Array.ConvertAll(components, c => c.ToString("G7", CultureInfo.InvariantCulture))) + ")";
		}
	}
}

namespace VVVV.Utils.VColor
{
	/// <summary>
	/// Placeholder: the plug-ins import this namespace and use nothing of it.
	/// </summary>
	static class Placeholder
	{
	}
}

namespace VVVV.Utils.VGizmo
{
	/// <summary>
	/// Placeholder: the plug-ins import this namespace and use nothing of it.
	/// </summary>
	static class Placeholder
	{
	}
}

namespace VVVV.Utils.VImage
{
	/// <summary>
	/// Placeholder: the plug-ins import this namespace and use nothing of it.
	/// </summary>
	static class Placeholder
	{
	}
}
