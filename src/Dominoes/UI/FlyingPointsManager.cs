using System.Collections;
using System.Collections.Generic;
using Dominoes.Board;
using Dominoes.Gameplay;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using FennoVo.InGameNotificationSystem;

namespace Dominoes.UI
{
    /// <summary>
    /// The engine responsible of making the flying points animation in the game screen.
    /// </summary>
    public class FlyingPointsManager : MonoBehaviour
    {
        /// <summary>
        /// The fly in animation ease function.
        /// </summary>
        [HeaderAttribute("Easings")]
        [SerializeField]
        private Ease birthEase = Ease.Linear;
        /// <summary>
        /// The move animation ease function.
        /// </summary>
        [SerializeField]
        private Ease moveEase = Ease.Linear;
        /// <summary>
        /// The fly out animation ease function.
        /// </summary>
        [SerializeField]
        private Ease deathEase = Ease.Linear;
        /// <summary>
        /// The ScoreIncrase animation ease function.
        /// </summary>
        [SerializeField]
        private Ease scoreIncreaseEase = Ease.Linear;
        /// <summary>
        /// The total duration of the animation.
        /// </summary>
        [HeaderAttribute("Durations")]
        [SerializeField]
        private float eachPointTotalDuration = 1f;
        /// <summary>
        /// The ratios used with birth, move, death and waiting animations.
        /// </summary>
        [SerializeField]
        private Vector4 timeRatio = new Vector4(0.25f, 0.25f, 0.25f, 0.25f);
        /// <summary>
        /// Time required to update the text of the rounded score.
        /// </summary>
        [SerializeField]
        private float scoreTextUpdateDuration = 0.5f;
        /// <summary>
        /// The duration to show and then hide the text of the rounded score.
        /// </summary>
        [SerializeField]
        private float scoreTextFadeTime = 0.5f;
        /// <summary>
        /// Time to wait after the last tile gets revealled to continue the execution of the game.
        /// </summary>
        [SerializeField]
        private float delayAfterSumUp = 1f;

        /// <summary>
        /// The id used for the round score text animation.
        /// </summary>
        private const string ROUND_SCORE_TWEEN_ID = "roundScoreTweenID";

        /// <summary>
        /// A reference to the flying point prefab.
        /// </summary>
        [SerializeField]
        FlyingPoint flyingPointPrefab = default;
        /// <summary>
        /// The recttransform to move the flying points towards.
        /// </summary>
        [SerializeField]
        RectTransform aiPointsRect = default;
        /// <summary>
        /// The recttransform to move the flying points towards.
        /// </summary>
        [SerializeField]
        RectTransform humanPointsRect = default;
        /// <summary>
        /// The recttransform to move the flying points towards as well as provides the text to set the rounded score.
        /// </summary>
        [SerializeField]
        RectTransform roundScoreTargetRect = default;
        /// <summary>
        /// The canvas group of the rounded score text.
        /// </summary>
        [SerializeField]
        CanvasGroup roundScoreCanvasGroup = default;
        /// <summary>
        /// The text of the rounded score.
        /// </summary>
        [SerializeField]
        Text roundScoreText = default;
        /// <summary>
        /// Exposed for Adding the Notification of Rounding Score!.
        /// </summary>
        [SerializeField]
        NotificationLogger notificationLogger = default;

        #region Monobehaviour Callbacks
        /// <summary>
        /// Makes the text of the rounded store transparent.
        /// </summary>
        private void Awake()
        {
            roundScoreCanvasGroup.alpha = 0;
        }
        #endregion
        /// <summary>
        /// Stop All animations and reset the text of the Round Score.
        /// </summary>
        public void Reset()
        {
            List<Tween> animations = DOTween.TweensById(ROUND_SCORE_TWEEN_ID);
            if (animations != null)
            {
                // Only the first tween with this id is killed; completing it runs its OnComplete,
                // which may call Reset again.
                Tween anim = animations[0];
                if (anim != null)
                    anim.Kill(true);
            }
            roundScoreCanvasGroup.alpha = 0;
            // The text must hold an integer, because the sum-up steps parse it back with
            // int.Parse.
            roundScoreText.text = "0";
        }
        /// <summary>
        /// Executes the flying point system state by state.
        /// </summary>
        /// <param name="revealedTiles">List of revealed tiles in the hand.</param>
        /// <param name="doesAiGetPoints">Whether the falling points are human or AI.</param>
        public IEnumerator SumUpPointsAnim(List<Tile> revealedTiles, bool doesAiGetPoints)
        {
            // The text is read as a number while the fade-in may still be running; Reset must have
            // left it at "0".
            roundScoreCanvasGroup.DOFade(1, scoreTextFadeTime).SetId(ROUND_SCORE_TWEEN_ID);

            Tile[] tiles = revealedTiles.ToArray();
            foreach (Tile tile in tiles)
            {
                // Zero-value tiles add nothing, so they get no flying point and no wait.
                if (tile.Value == 0)
                    continue;
                int points = tile.Value;
                FlyingPoint point = Instantiate<FlyingPoint>(flyingPointPrefab);
                // Parenting to the tile first makes the zero start position the tile's position;
                // it is then moved under the round score target.
                point.transform.SetParent(tile.transform);
                point.Init(Vector3.zero, roundScoreTargetRect.position, 
                    points, eachPointTotalDuration);
                point.transform.SetParent(roundScoreTargetRect);
                point.BirthEase = birthEase;
                point.MoveEase = moveEase;
                point.DeathEase = deathEase;
                point.TimeRatio = timeRatio;
                point.AutoDestroy = true;
                point.Play(() => 
                {
                    // The value is added only when the point arrives, so the running total grows
                    // one tile at a time.
                    UpdateRoundScoreValue(point.Points);
                });
                // Points fly one after another; each waits its full duration before the next
                // starts.
                yield return new WaitForSeconds(point.Duration);
            }
            
            yield return new WaitForSeconds(delayAfterSumUp);

            if (GameManager.Instance.IsModeAllFives)
            {
                // Rounds half to even: 12 becomes 10, 13 becomes 15, and 12.5 (not reachable with
                // integers) would not occur.
                RoundRoundScoreValue();
                // The rounding tween is not waited on directly; the notification delay gives it
                // time to finish before the text is read.
                yield return notificationLogger.Log(new Notification("Rounding Score To Multiple of 5", delayAfterSumUp));
            }

            // A total of zero sends no point to either player.
            if (int.Parse(roundScoreText.text) != 0)
            {
                Vector3 pointsRectPosition = doesAiGetPoints ? aiPointsRect.position : humanPointsRect.position;
                FlyingPoint point = Instantiate<FlyingPoint>(flyingPointPrefab, roundScoreTargetRect);
                point.Init(roundScoreTargetRect.anchoredPosition, pointsRectPosition, int.Parse(roundScoreText.text),
                    eachPointTotalDuration);
                point.BirthEase = birthEase;
                point.MoveEase = moveEase;
                point.DeathEase = deathEase;
                point.TimeRatio = timeRatio;
                point.AutoDestroy = true;
                point.Play();
                yield return new WaitForSeconds(point.Duration);
            }
            
            // Reset clears the text after the fade-out, ready for the next round.
            roundScoreCanvasGroup.DOFade(0, scoreTextFadeTime).OnComplete(Reset).SetId(ROUND_SCORE_TWEEN_ID);
        }
        /// <summary>
        /// Used to update the round text of the Round Score.
        /// </summary>
        /// <param name="newScore">The value of the incoming flying point to add to the final score.</param>
        private void UpdateRoundScoreValue(int newScore)
        {
            int oldValue = int.Parse(roundScoreText.text);
            int targetValue = oldValue + newScore;
            // The text shows the truncated tween value, so it reaches the exact target only when
            // the tween ends.
            DOTween.To(x => roundScoreText.text = ((int)x).ToString(), oldValue, targetValue, scoreTextUpdateDuration).
                SetEase(scoreIncreaseEase);
        }
        
        /// <summary>
        /// Animates the text of the Round Score to the nearest multiple of 5.
        /// </summary>
        /// <returns>And updated tween with the rounds score.</returns>
        private Tweener RoundRoundScoreValue()
        {
            int oldValue = int.Parse(roundScoreText.text);
            // Example: 23 / 5 = 4.6, rounds to 5, giving 25; 22 gives 20.
            int targetValue = (int)System.Math.Round(oldValue / 5f) * 5;
            return DOTween.To(x => roundScoreText.text = ((int)x).ToString(), oldValue, targetValue, scoreTextUpdateDuration).
                SetEase(scoreIncreaseEase);
        }
    }
}
