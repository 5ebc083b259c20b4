/*
 * Holds the saved audio switches and mascot choice, written and read by key through ISerializable.
 * The three keys in GetObjectData and the serialization constructor must stay identical, or
 * GetValue throws and LoadOptions returns null.
 */
using System;
using System.Runtime.Serialization;

namespace TenByEight
{
	[Serializable]
	public class OptionsSaveData : ISerializable
	{
		public bool musicOn;
		public bool sfxOn;
		public int selectedMascot;
		
		public OptionsSaveData ()
		{
		}
		
		public OptionsSaveData (SerializationInfo info, StreamingContext ctxt)
		{
			musicOn = (bool)info.GetValue("musicOn", typeof(bool));
			sfxOn = (bool)info.GetValue("sfxOn", typeof(bool));
			selectedMascot = (int)info.GetValue("selectedMascot", typeof(int));
		}
		
		public void GetObjectData (SerializationInfo info, StreamingContext ctxt)
		{
			info.AddValue("musicOn", musicOn);
			info.AddValue("sfxOn", sfxOn);
			info.AddValue("selectedMascot", selectedMascot);
		}
	}
}
