using DG.Tweening;
using UnityEngine;

namespace FennoVo.InGameNotificationSystem
{
	/// <summary>
	/// Implement this interface to be able to be called from <see cref="NotificationSystem"/> dynamically
	/// to display your desired animated effects.
	/// </summary>
	public interface INotificationDisplayer
	{
		/// <summary>
		/// The notification associated to this object.
		/// </summary>
		Notification Notification { get; }

		/// <summary>
		/// Called when the object owning the interface is spawned. It will be called before
		/// the object is actually displayed though.
		/// </summary>
		/// <param name="notification">The notification to be used</param>
		void Init(Notification notification);

		/// <summary>
		/// Tween used to display (show) the object.
		/// </summary>
		/// <returns></returns>
		Sequence Show();

		/// <summary>
		/// Tween used to Hide the object.
		/// </summary>
		/// <returns></returns>
		Sequence Hide();

		/// <returns>The total show and hide time of the notification</returns>
		float GetTotalTime();
	}
}
