using System;
using System.IO;
using VVVV.Hosting;
using Xunit;

// The tests set OVR_POSE, which the simulated DK2 reads: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// The nodes' jobs, each plug-in driven through the stand-in host's wiring as its command does.
	/// </summary>
	public class NodeTests
	{
		/// <summary>
		/// xUnit makes a new instance for each test, so the log starts empty every time.
		/// </summary>
		readonly StringWriter log = new StringWriter();

		Node Run(string assembly, string pose, params string[] arguments)
		{
			// A null pose removes the variable, and the simulated head then sits at identity.
			Environment.SetEnvironmentVariable("OVR_POSE", pose);
			Node node = new Node(Path.Combine(AppContext.BaseDirectory, assembly), log);
			foreach (string argument in arguments)
			{
				node.Set(argument);
			}
			// On this first frame every input counts as changed, because no earlier slices exist
			// to compare against.
			node.Evaluate();
			return node;
		}

		[Theory]
		[InlineData("ovrdevicve.dll")]
		[InlineData("devices.ovr.device.dll")]
		public void EnabledOpensTheDebugDK2AndFollowsTheHead(string assembly)
		{
			Node node = Run(assembly, "0 0.7071 0 0.7071 0.1 0.2 -0.3", "Enabled=1");
			Assert.Equal("[Debug] Device:  OculusSharp.CAPI.Hmd  initialized" + Environment.NewLine, log.ToString());
			Assert.Equal("0.032", node.Output("InterpupillaryDistance"));
			Assert.Equal("0.7969924", node.Output("AspectRatio"));   // left tangent 1.06 over up tangent 1.33
			Assert.Equal("0.92609334", node.Output("VerticalFOV"));  // atan 1.33
			Assert.Equal("(0, 0.7071, 0, 0.7071)", node.Output("Orientation"));

			Environment.SetEnvironmentVariable("OVR_POSE", "0.2 0 0 0.9798 0 1.5 0");
			// The new pose is picked up on the next frame without reopening the device, so only
			// one initialization is logged here.
			node.Evaluate();
			Assert.Equal("(0.2, 0, 0, 0.9798)", node.Output("Orientation"));
			Assert.Equal("(0, 1.5, 0)", node.Output("Position"));
			// This pin holds one slice, an empty string, which Output wraps in quotes.
			Assert.Equal("\"\"", node.Output("Debug"));

			// Disabled, the node closes the device and stops following the head; enabled again, it reopens it.
			node.Set("Enabled=0");
			Environment.SetEnvironmentVariable("OVR_POSE", null);
			node.Evaluate();
			// The orientation is still the last reading. Had the node read the pose, the cleared
			// OVR_POSE would have given (0, 0, 0, 1).
			Assert.Equal("(0.2, 0, 0, 0.9798)", node.Output("Orientation"));
			node.Set("Enabled=1");
			node.Evaluate();
			Assert.Equal("(0, 0, 0, 1)", node.Output("Orientation"));
			// Split yields one more part than there are matches, so two initializations give three
			// parts.
			Assert.Equal(2, log.ToString().Split("initialized").Length - 1);
		}

		[Theory]
		[InlineData("ovrdevicve.dll")]
		[InlineData("devices.ovr.device.dll")]
		public void DisabledOpensNoDevice(string assembly)
		{
			Node node = Run(assembly, null, "Enabled=0");
			node.Evaluate();
			Assert.Equal("", log.ToString());
			// A pin with no slices prints as an empty string.
			Assert.Equal("", node.Output("Orientation"));
			Assert.Equal("", node.Output("InterpupillaryDistance"));
		}

		[Theory]
		[InlineData("OculusRiftDK2.dll", "N-")]
		[InlineData("OVRDevice.dll", "")]
		public void InitOpensTheDebugDK2OnceAndGetTimeTriggerLogsItsReading(string assembly, string prefix)
		{
			// The two assemblies name the same pins; one adds the "N-" prefix and the other adds
			// nothing.
			Node node = Run(assembly, "0.2 0 0 0.9798 0 1.5 0", prefix + "Init=1");
			Assert.Equal("(0.2, 0, 0, 0.9798)", node.Output(prefix + "Orientation"));
			Assert.Equal("(0, 1.5, 0)", node.Output(prefix + "Position"));

			node.Set(prefix + "GetTimeTrigger=1");
			node.Evaluate();
			Assert.Equal("[Debug] Device:  OculusSharp.CAPI.Hmd  initialized" + Environment.NewLine + "[Debug] OculusSharp.CAPI.Quatf" + Environment.NewLine, log.ToString());
		}

		[Theory]
		[InlineData("OculusRiftDK2.dll", "N-")]
		[InlineData("OVRDevice.dll", "")]
		public void GetTimeTriggerBeforeInitLogsNothing(string assembly, string prefix)
		{
			Node node = Run(assembly, null, prefix + "GetTimeTrigger=1");
			Assert.Equal("", log.ToString());
			Assert.Equal("", node.Output(prefix + "Orientation"));
		}

		[Fact]
		public void OutputIsInputTimesTwoSliceBySlice()
		{
			Assert.Equal("2", Run("OVRDevice.dll", null).Output("Output"));
			// The slices are doubled one by one: 3 → 6 and 4.5 → 9. Two input slices make
			// SpreadMax 2.
			Assert.Equal("6 9", Run("OVRDevice.dll", null, "Input=3,4.5").Output("Output"));
		}
	}
}
