// A stand-in for the console SDK: the touch screen and the buttons, read from the typed-command device.
using System;
using System.Collections.Generic;

namespace Sce.PlayStation.Core.Input
{
	public enum TouchStatus { None, Down, Up, Move }

	/// <summary>One finger; X and Y are screen pixels with the origin at the top left.</summary>
	public struct TouchData
	{
		public TouchStatus Status;
		public float X;
		public float Y;
	}

	[Flags]
	public enum GamePadButtons
	{
		Left = 1, Up = 2, Right = 4, Down = 8, Square = 16, Cross = 32, Circle = 64, Triangle = 128, Start = 256, Select = 512
	}

	public struct GamePadData
	{
		public GamePadButtons Buttons;
	}

	public static class Touch
	{
		/// <summary>The finger of this frame, if it is down or has just been lifted.</summary>
		public static List<TouchData> GetData(int deviceIndex)
		{
			List<TouchData> data = new List<TouchData>();
			if (Device.Current.FingerDown || Device.Previous.FingerDown)
			{
				TouchStatus status = !Device.Current.FingerDown ? TouchStatus.Up : (Device.Previous.FingerDown ? TouchStatus.Move : TouchStatus.Down);
				data.Add(new TouchData { Status = status, X = Device.Current.X, Y = Device.Current.Y });
			}
			return data;
		}
	}

	public static class GamePad
	{
		public static GamePadData GetData(int deviceIndex)
		{
			return new GamePadData { Buttons = Device.Current.Buttons };
		}
	}

	/// <summary>What the device holds in one frame.</summary>
	internal struct DeviceFrame
	{
		public bool FingerDown;
		public float X, Y;
		public GamePadButtons Buttons;
	}

	/// <summary>
	/// The console's touch screen, buttons and display, driven by typed commands on standard input.
	/// Each command queues the frames it takes; the game advances one frame per CheckEvents.
	/// </summary>
	internal static class Device
	{
		public static DeviceFrame Current;
		public static DeviceFrame Previous;
		static Queue<DeviceFrame> pending = new Queue<DeviceFrame>();

		/// <summary>Reads commands until a frame is queued, then makes it the current one.</summary>
		public static void NextFrame()
		{
			while (pending.Count == 0)
			{
				string line = Console.In.ReadLine();
				if (line == null)
					System.Environment.Exit(0);
				Queue(line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
			}
			Previous = Current;
			Current = pending.Dequeue();
		}

		static void Queue(string[] words)
		{
			if (words.Length == 0)
				return;
			DeviceFrame frame = Current;
			switch (words[0])
			{
				case "tap":
					frame = Finger(frame, words);
					pending.Enqueue(frame);
					frame.FingerDown = false;
					pending.Enqueue(frame);
					break;
				case "touch":
					pending.Enqueue(Finger(frame, words));
					break;
				case "release":
					frame.FingerDown = false;
					pending.Enqueue(frame);
					break;
				case "press":
					frame.Buttons |= Button(words);
					pending.Enqueue(frame);
					frame.Buttons &= ~Button(words);
					pending.Enqueue(frame);
					break;
				case "hold":
					frame.Buttons |= Button(words);
					pending.Enqueue(frame);
					break;
				case "let":
					frame.Buttons &= ~Button(words);
					pending.Enqueue(frame);
					break;
				case "wait":
					int frames = (int)Math.Round(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture) * 60);
					for (int i = 0; i < frames; i++)
						pending.Enqueue(frame);
					break;
				case "screen":
					Sce.PlayStation.HighLevel.UI.UISystem.PrintScreen(Console.Out);
					break;
				case "quit":
					System.Environment.Exit(0);
					break;
				default:
					Console.Error.WriteLine("unknown command: " + string.Join(" ", words));
					break;
			}
		}

		static DeviceFrame Finger(DeviceFrame frame, string[] words)
		{
			frame.FingerDown = true;
			frame.X = float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture);
			frame.Y = float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture);
			return frame;
		}

		static GamePadButtons Button(string[] words)
		{
			return (GamePadButtons)Enum.Parse(typeof(GamePadButtons), words[1], true);
		}
	}
}

namespace Sce.PlayStation.Core.Environment
{
	public static class SystemEvents
	{
		/// <summary>Takes the device's next frame, reading typed commands when none is pending.</summary>
		public static void CheckEvents()
		{
			Sce.PlayStation.Core.Input.Device.NextFrame();
		}
	}
}
