using UnityEngine;

namespace QuickGolf
{
    public class AsyncProcessor : MonoBehaviour
    {
    }
}
