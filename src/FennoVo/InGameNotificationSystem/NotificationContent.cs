/*
 * Serializable struct bundling a TranslatableString text with float duration and delay fields.
 */
using System;
using Ellavik.i18n;

namespace FennoVo.InGameNotificationSystem
{
	[Serializable]
	public struct NotificationContent
	{
		public TranslatableString text;
		public float duration;
		public float delay;
	}
}
