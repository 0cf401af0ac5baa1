using System.Collections;
using UnityEngine;

/// <summary>
/// Plays a short scale pulse on its object: up to PulseScale and back to 1 over PulseSec.
/// </summary>
public class Scaler : MonoBehaviour
{
    private const float PulseScale = 1.3f;
    private const float PulseSec = 0.3f;

    public void StartUpdate()
    {
        // A hidden object runs no coroutine; it simply keeps its size.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        StopAllCoroutines();
        StartCoroutine(Pulse());
    }

    private IEnumerator Pulse()
    {
        float elapsed = 0.0f;
        while (elapsed < PulseSec)
        {
            elapsed += Time.deltaTime;

            // 0 -> 1 in the first half, 1 -> 0 in the second.
            float t = Mathf.Clamp01(elapsed / PulseSec);
            float up = 1.0f - Mathf.Abs(2.0f * t - 1.0f);
            float scale = Mathf.Lerp(1.0f, PulseScale, up);
            transform.localScale = new Vector3(scale, scale, 1.0f);

            yield return null;
        }

        transform.localScale = Vector3.one;
    }

    void OnDisable()
    {
        // A pulse cut short by hiding must not leave the object enlarged.
        transform.localScale = Vector3.one;
    }
}
