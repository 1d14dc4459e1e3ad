// Stand-in for vvvv, the host program that loads a plug-in: it creates the node marked [PluginInfo], gives each
// [Input] and [Output] field a spread, satisfies [Import] (the logger) through MEF and evaluates frames.
// Usage: vvvv <plug-in .dll> [Pin=value[,value…]]…
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using VVVV.Core.Logging;
using VVVV.PluginInterfaces.V1;
using VVVV.PluginInterfaces.V2;

namespace VVVV.Hosting
{
	interface IPin : IList
	{
		bool IsChanged { get; set; }
	}

	/// <summary>
	/// The slices of a pin, as the host holds them.
	/// </summary>
	class Spread<T> : List<T>, IDiffSpread<T>, IPin
	{
		public bool IsChanged { get; set; }

		public int SliceCount
		{
			get { return Count; }
			set
			{
				if (value < Count)
				{
					RemoveRange(value, Count - value);
				}
				while (Count < value)
				{
					Add(default(T));
				}
			}
		}

		T ISpread<T>.this[int index]
		{
			get { return this[Wrap(index)]; }
			set { this[Wrap(index)] = value; }
		}

		int Wrap(int index)
		{
			return (index % Count + Count) % Count;
		}
	}

	/// <summary>
	/// Writes each message with its LogType.
	/// </summary>
	class Logger : ILogger
	{
		readonly TextWriter writer;

		public Logger(TextWriter writer)
		{
			this.writer = writer;
		}

		public void Log(LogType logType, string message)
		{
			writer.WriteLine("[" + logType + "] " + message);
		}
	}

	/// <summary>
	/// The node of a plug-in assembly, wired as vvvv wires it.
	/// </summary>
	public class Node
	{
		class Pin
		{
			public PinAttribute Attribute;
			public Type SliceType;
			public IPin Spread;
			public List<object> Before;
		}

		readonly IPluginEvaluate plugin;
		readonly List<Pin> pins = new List<Pin>();

		/// <summary>
		/// "Name (Category)" of the node.
		/// </summary>
		public readonly string Name;

		/// <summary>
		/// Loads the assembly, creates its node and wires its pins, and a logger that writes to log.
		/// </summary>
		public Node(string assemblyPath, TextWriter log)
		{
			Type type = Assembly.LoadFrom(assemblyPath).GetTypes().FirstOrDefault(t => t.GetCustomAttribute<PluginInfoAttribute>() != null)
				?? throw new ArgumentException(assemblyPath + " holds no [PluginInfo] node");
			PluginInfoAttribute info = type.GetCustomAttribute<PluginInfoAttribute>();
			Name = info.Name + " (" + info.Category + ")";
			plugin = (IPluginEvaluate)Activator.CreateInstance(type);
			foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				PinAttribute attribute = field.GetCustomAttribute<PinAttribute>();
				if (attribute == null)
				{
					continue;
				}
				Pin pin = new Pin { Attribute = attribute, SliceType = field.FieldType.GetGenericArguments()[0] };
				pin.Spread = (IPin)Activator.CreateInstance(typeof(Spread<>).MakeGenericType(pin.SliceType));
				if (attribute is InputAttribute input)
				{
					pin.Spread.Add(Convert.ChangeType(input.DefaultValue, pin.SliceType));
				}
				field.SetValue(plugin, pin.Spread);
				pins.Add(pin);
			}
			CompositionContainer container = new CompositionContainer();
			container.ComposeExportedValue<ILogger>(new Logger(log));
			container.SatisfyImportsOnce(plugin);
		}

		IEnumerable<Pin> Inputs
		{
			get { return pins.Where(p => p.Attribute is InputAttribute); }
		}

		/// <summary>
		/// Sets an input's slices from "Pin=value[,value…]"; bools are 0 or 1.
		/// </summary>
		public void Set(string argument)
		{
			string[] parts = argument.Split('=', 2);
			Pin pin = Inputs.FirstOrDefault(p => p.Attribute.Name == parts[0]);
			if (pin == null || parts.Length < 2)
			{
				throw new ArgumentException(Name + " has no input pin to set by '" + argument + "'");
			}
			pin.Spread.Clear();
			foreach (string value in parts[1].Split(','))
			{
				pin.Spread.Add(Convert.ChangeType(double.Parse(value, CultureInfo.InvariantCulture), pin.SliceType));
			}
		}

		/// <summary>
		/// Evaluates one frame; a bang input falls back to false after it.
		/// </summary>
		public void Evaluate()
		{
			int spreadMax = 0;
			foreach (Pin pin in Inputs)
			{
				List<object> slices = pin.Spread.Cast<object>().ToList();
				pin.Spread.IsChanged = pin.Before == null || !slices.SequenceEqual(pin.Before);
				pin.Before = slices;
				spreadMax = Math.Max(spreadMax, slices.Count);
			}
			plugin.Evaluate(spreadMax);
			foreach (Pin pin in Inputs.Where(p => ((InputAttribute)p.Attribute).IsBang))
			{
				for (int i = 0; i < pin.Spread.Count; i++)
				{
					pin.Spread[i] = false;
				}
			}
		}

		/// <summary>
		/// An output's slices, separated by spaces, a string in quotes; an empty pin is empty.
		/// </summary>
		public string Output(string name)
		{
			Pin pin = pins.First(p => p.Attribute is OutputAttribute && p.Attribute.Name == name);
			return string.Join(" ", pin.Spread.Cast<object>().Select(s => s is string ? "\"" + s + "\"" : s is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : s.ToString()));
		}

		/// <summary>
		/// Writes every output pin, a line each.
		/// </summary>
		public void WriteOutputs(TextWriter writer)
		{
			foreach (Pin pin in pins.Where(p => p.Attribute is OutputAttribute))
			{
				writer.WriteLine(pin.Attribute.Name + ": " + Output(pin.Attribute.Name));
			}
		}
	}

	static class Program
	{
		static int Main(string[] args)
		{
			Node node;
			try
			{
				if (args.Length == 0)
				{
					throw new ArgumentException("usage: vvvv <plug-in .dll> [Pin=value[,value…]]…");
				}
				node = new Node(args[0], Console.Out);
				foreach (string argument in args.Skip(1))
				{
					node.Set(argument);
				}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e.Message);
				return 1;
			}
			Console.WriteLine("node " + node.Name);
			for (int frame = 1; frame <= 2; frame++)
			{
				Console.WriteLine("-- frame " + frame);
				node.Evaluate();
				node.WriteOutputs(Console.Out);
			}
			return 0;
		}
	}
}
