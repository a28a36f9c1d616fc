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
        private bool isPulling;

        public void SetPosPullStartPoint(Vector3 position)
        {
            pullStartPoint = position;
        }

        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                isPulling = true;
            }
            if (isPulling && Input.GetMouseButtonUp(0))
            {
                isPulling = false;
                Vector3 releasePoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Vector3 pull = pullStartPoint - releasePoint;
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
