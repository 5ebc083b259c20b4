/*
 * Languages the UI offers; English is the only member.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.UI;

namespace TenByEightUI
{
	public enum UILanguage
	{
		English,
	}
}
