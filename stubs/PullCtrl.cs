// Stand-in for the ball-trajectory package's pull control: press, drag and release to throw.
using System;
using UnityEngine;

namespace Cyvalin.BallTrajectory
{
    public class PullCtrl : MonoBehaviour
    {
        public static event Action<Vector2> OnThrowBall;

        [SerializeField]
        private float power = 3f;

        private Vector3 pullStartPoint;
        private Vector3 pressPoint;
        private bool isPulling;

        /// <summary>Where the pull's trajectory is drawn from; this stand-in draws none.</summary>
        public void SetPosPullStartPoint(Vector3 position)
        {
            pullStartPoint = position;
        }

        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                isPulling = true;
                pressPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            }
            if (isPulling && Input.GetMouseButtonUp(0))
            {
                isPulling = false;
                Vector3 releasePoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Vector3 pull = pressPoint - releasePoint;
                Vector2 velocity = new Vector2(pull.x, pull.y) * power;
                if (OnThrowBall != null)
                {
                    OnThrowBall(velocity);
                }
                enabled = false;
            }
        }
    }
}
