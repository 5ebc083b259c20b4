// A stand-in for the console SDK: silent audio whose players keep their state.
using System;

namespace Sce.PlayStation.Core.Audio
{
	public enum SoundStatus { Stopped, Playing }

	public class Sound : IDisposable
	{
		/// <summary>
		/// The filename is ignored and no file is read here, whereas the SDK's Sound loads the
		/// named audio file.
		/// </summary>
		public Sound(string filename) { }
		public SoundPlayer CreatePlayer() { return new SoundPlayer(); }
		public void Dispose() { }
	}

	public class SoundPlayer
	{
		public SoundStatus Status { get; private set; }
		public bool Loop { get; set; }
		public float PlaybackRate { get; set; }
		public float Volume { get; set; }

		public void Play() { Status = SoundStatus.Playing; }
		public void Stop() { Status = SoundStatus.Stopped; }
	}

	public enum BgmStatus { Stopped, Playing, Paused }

	public class Bgm : IDisposable
	{
		public Bgm(string filename) { }
		public BgmPlayer CreatePlayer() { return new BgmPlayer(); }
		public void Dispose() { }
	}

	public class BgmPlayer : IDisposable
	{
		public BgmStatus Status { get; private set; }
		public bool Loop { get; set; }
		public float Volume { get; set; }

		public void Play() { Status = BgmStatus.Playing; }
		public void Stop() { Status = BgmStatus.Stopped; }
		public void Pause() { if (Status == BgmStatus.Playing) Status = BgmStatus.Paused; }
		public void Resume() { if (Status == BgmStatus.Paused) Status = BgmStatus.Playing; }
		public void Dispose() { Status = BgmStatus.Stopped; }
	}
}
