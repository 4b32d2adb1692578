/*
 * Drives a glider's animation loop through an Animator. Init fetches the Animator and starts a
 * random idle flight clip; FlyAnimationFinish, when called, usually follows with a randomly graded
 * wind reaction, and WinAnimationFinsh goes back to a fresh idle choice. Every play step clears
 * the glider's rotation and rebinds the Animator first, so each clip starts from the default state
 * rather than from the last pose. OnAnimatorMove feeds the clips' root motion into the glider, so
 * position builds up across clips. aniState records which clip was last started.
 */
using UnityEngine;

public class GliderDummyAnimator : MonoBehaviour
{
    /// <summary>
    /// Null until Init runs. OnAnimatorMove checks for that, but Fly and the grade methods do not,
    /// so they need Init to have run first.
    /// </summary>
    Animator animator;
    public GliderDummy glider;

    // General Stats :
    public GameConsts.ANI_STATE aniState;

    public GliderDummyAnimator()
    {
    }
	private void Awake()
    {
	}
	private void Start()
    {
	}
	private void Update()
    {
	}

    /// <summary>
    /// Because this method exists, the Animator hands root motion here instead of moving the object
    /// itself. The deltas are applied to the glider, not to this component's transform.
    /// </summary>
    private void OnAnimatorMove()
    {
        if (animator)
        {
            glider.transform.position += animator.deltaPosition;
            glider.transform.rotation *= animator.deltaRotation;
        }
    }

    /// <summary>
    /// Only rotation is cleared; position keeps whatever root motion has already added.
    /// </summary>
    private void TransformReset()
    {
        glider.transform.rotation = Quaternion.identity;
    }

    public void Init()
    {
        animator = GetComponent<Animator>();

        Fly();
    }

    private void Fly()
    {
        TransformReset();
        // Random.Range with int bounds excludes the maximum, so idx is 0 to 3 and each idle branch
        // has equal odds.
        int idx = Random.Range(0, 4);
        // Rebind returns the Animator to its default state so Play starts clean.
        animator.Rebind();

        if (idx == 0)
        {
            aniState = GameConsts.ANI_STATE.FLY1;
            animator.Play("0_idle1");
        }
        else if (idx == 1)
        {
            aniState = GameConsts.ANI_STATE.FLY2;
            animator.Play("0_idle2");
        }
        else if (idx == 2)
        {
            aniState = GameConsts.ANI_STATE.FLY3;
            animator.Play("0_idle3");
        }
        else if (idx == 3)
        {
            aniState = GameConsts.ANI_STATE.FLY4;
            animator.Play("0_idle4");
        }
    }
    private void Wind()
    {
        // idx picks the grade, from 0 (miss) to 6 (perfect combo), each with a 1 in 7 chance; idx2
        // picks one of three variants. Example: idx 4 and idx2 1 play "2_excellent2" and set
        // EXCELLENT2.
        int idx = Random.Range(0, 7);
        int idx2 = Random.Range(0, 3);

        if (idx == 6)
        {
            PerfectCombo(idx2);
        }
        else if (idx == 5)
        {
            Perfect(idx2);
        }
        else if (idx == 4)
        {
            Excellent(idx2);
        }
        else if (idx == 3)
        {
            Great(idx2);
        }
        else if (idx == 2)
        {
            Good(idx2);
        }
        else if (idx == 1)
        {
            Nice(idx2);
        }
        else if (idx == 0)
        {
            Miss(idx2);
        }
    }

    /// <summary>
    /// idx is ignored because there is only one combo clip; Miss does the same.
    /// </summary>
    public void PerfectCombo(int idx)
    {
        TransformReset();
        animator.Rebind();
        aniState = GameConsts.ANI_STATE.PERFECT_COMOB;
        animator.Play("1_perfect_combo");
    }
    public void Perfect(int idx)
    {
        TransformReset();
        animator.Rebind();
        // Any idx other than 0 or 1 falls to the third variant, so out-of-range values still play
        // a clip.
        if (idx == 0)
        {
            aniState = GameConsts.ANI_STATE.PERFECT1;
            animator.Play("1_perfect");
        }
        else if (idx == 1)
        {
            aniState = GameConsts.ANI_STATE.PERFECT2;
            animator.Play("1_perfect2");
        }
        else
        {
            aniState = GameConsts.ANI_STATE.PERFECT3;
            animator.Play("1_perfect3");
        }
    }
    public void Excellent(int idx)
    {
        TransformReset();
        animator.Rebind();
        if (idx == 0)
        {
            aniState = GameConsts.ANI_STATE.EXCELLENT1;
            animator.Play("2_excellent");
        }
        else if (idx == 1)
        {
            aniState = GameConsts.ANI_STATE.EXCELLENT2;
            animator.Play("2_excellent2");
        }
        else
        {
            aniState = GameConsts.ANI_STATE.EXCELLENT3;
            animator.Play("2_excellent3");
        }
    }
    public void Great(int idx)
    {
        TransformReset();
        animator.Rebind();
        if (idx == 0)
        {
            aniState = GameConsts.ANI_STATE.GREAT1;
            animator.Play("3_great");
        }
        else if (idx == 1)
        {
            aniState = GameConsts.ANI_STATE.GREAT2;
            animator.Play("3_great2");
        }
        else
        {
            aniState = GameConsts.ANI_STATE.GREAT3;
            animator.Play("3_great3");
        }
    }
    public void Good(int idx)
    {
        TransformReset();
        animator.Rebind();
        if (idx == 0)
        {
            aniState = GameConsts.ANI_STATE.GOOD1;
            animator.Play("4_good");
        }
        else if (idx == 1)
        {
            aniState = GameConsts.ANI_STATE.GOOD2;
            animator.Play("4_good2");
        }
        else
        {
            aniState = GameConsts.ANI_STATE.GOOD3;
            animator.Play("4_good3");
        }

    }

    public void Nice(int idx)
    {
        TransformReset();
        animator.Rebind();
        if (idx == 0)
        {
            aniState = GameConsts.ANI_STATE.NICE1;
            animator.Play("5_nice");
        }
        else if (idx == 1)
        {
            aniState = GameConsts.ANI_STATE.NICE2;
            animator.Play("5_nice2");
        }
        else
        {
            aniState = GameConsts.ANI_STATE.NICE3;
            animator.Play("5_nice3");
        }
    }
    public void Miss(int idx)
    {
        TransformReset();
        animator.Rebind();
        aniState = GameConsts.ANI_STATE.MISS;
        animator.Play("6_miss");
    }


    public void IdleAnimationStart()
    {
    }
    public void IdleAnimationEnd()
    {
    }
    public void IdleAnimationFinish()
    {
    }

    public void TakeOffAnimationStart()
    {
    }
    public void TakeOffAnimationEnd()
    {
    }
    public void TakeOffAnimationFinish()
    {
    }

    public void FlyAnimationStart()
    {
    }
    public void FlyAnimationEnd()
    {
    }
    public void FlyAnimationFinish()
    {
        // On 1 to 9 out of 0 to 9, a wind reaction follows, which is nine times in ten. On 0 this
        // method starts nothing new.
        if (Random.Range(0, 10) != 0)
        {
            Wind();
        }
    }

    public void WindAnimationStart()
    {
    }
    public void WindAnimationEnd()
    {
    }


    public void WinAnimationFinsh()
    {
        Fly();
    }
}
