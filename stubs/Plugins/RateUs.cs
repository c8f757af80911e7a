// Stand-in for RateUs' IOSReviewRequest (the store review prompt): prints a line.
using UnityEngine;

namespace RateUs
{
    public static class IOSReviewRequest
    {
        public static void RequestReview()
        {
            Debug.Log("Review request: rate this game");
        }
    }
}
