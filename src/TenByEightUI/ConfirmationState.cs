/*
 * Integer codes for which confirmation a prompt is asking for, from quitting to resetting the
 * game.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;

namespace TenByEightUI
{
	internal static class ConfirmationState
	{
		public const int Quit = 0;
		public const int SaveAndQuit = 1;
		public const int QuitWithoutSaving = 2;
		public const int ResetGame = 3;
	}
}
