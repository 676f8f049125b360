using System;
using DG.Tweening;
using UnityEngine;
using Random = System.Random;

/// <summary>
/// Drifts to a random nearby point, then chooses another one, without end.
/// </summary>
public class Pieces : MonoBehaviour
{
    private Random random;
    // Start is called before the first frame update
    void Start()
    {
        // The instance id keeps pieces that start in the same frame from moving alike.
        random = new Random((int)DateTime.Now.Ticks + GetInstanceID());
        DoAnimation();
    }

    void DoAnimation()
    {
        // The offsets range from -0.6 to 0.79 and from -0.7 to 0.69, and each move lasts 5 to 9.9
        // seconds.
        float x = random.Next(-60, 80) * 0.01f;
        float y = random.Next(-70, 70) * 0.01f;
        if (Vector3.Distance(new Vector3(x, y, 0), Vector3.zero) > 65)
        {
            x = random.Next(-20, 20) * 0.01f;
            y = random.Next(-20, 20) * 0.01f;
        }

        float time = random.Next(50, 100) * 0.1f;
        
        var seq = DOTween.Sequence();
        seq.SetTarget(this);
        seq.Append(transform.DOLocalMove(new Vector3(x,y,0),time));
        seq.AppendCallback(() =>
        {
            DoAnimation();
        });
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnDestroy()
    {
        // Kills the move sequence, whose target is this object, so the loop stops when it is
        // destroyed.
        DOTween.Kill(this);
    }
}
