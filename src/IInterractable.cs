/*
 * Contract for world objects that report their InterractableType and hand back their MonoBehaviour
 * through GetMB.
 */
using UnityEngine;

public interface IInterractable
{
    InterractableType interractale_type { get; }
    MonoBehaviour GetMB();
}
