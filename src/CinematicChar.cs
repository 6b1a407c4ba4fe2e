/*
 * Runs a character during scripted sequences: each frame it keeps the wrapper's x scale sign
 * matching PositionRight and, for a player, keeps fury and charge advancing. LateUpdate then
 * applies an optional forced depth and uniform scale after the base class has run. WalkToPoint is
 * called once per frame until it returns true. DisableColliders and EnableColliders switch the
 * same five physics parts off and on as a pair.
 */
using UnityEngine;

public class CinematicChar : Character
{
    public string activeCinematic;
    public bool cinematicEnded;
    public Vector3 position;
    public float forcedScale;
    public Vector2 TargetPosition;

    // Use this for initialization
    public override void Awake () {
        base.Awake ();

	    cinematicEnded = false;
	    TargetPosition = Vector2.zero;
	}
	
	// Update is called once per frame
	public override void Update ()
    {
        base.Update();

        if (IsPaused)
        {
            return;
        }

        if (PositionRight)
        {
            // Flip is called only when the sign disagrees with the facing: negative x while facing
            // right, or positive x while facing left.
            if (Wrapper.transform.localScale.x < 0)
            {
                Flip();
            }
        }

        if (!PositionRight)
        {
            if (Wrapper.transform.localScale.x > 0)
            {
                Flip();
            }
        }

        //SIMULE L'ETAT DE COUP CHARGÉ
        if (IsPlayer())
        {
            PlayableChar player = GetComponent<PlayableChar>();
            // A fury still flagged while the PlayableChar component is disabled is stopped through
            // a coroutine run on that component.
            if (player.FuryActivated && !player.enabled)
            {
                player.StartCoroutine(player.StopFury());
            }

            if (player.ChargeOn)
            {
                // Each time the buffer reaches chargeTime the level rises by one, up to 2, and a
                // lightning effect spawns 0.2 above the wrapper. The levelling frame resets the
                // buffer without adding deltaTime. With chargeTime 0.5 at 60 fps, level 1 comes on
                // frame 31 and level 2 on frame 62.
                if (player.ChargeLevel < 2)
                {
                    if (player.chargeBufferTimer >= player.chargeTime)
                    {
                        player.ChargeLevel++;
                        player.chargeBufferTimer = 0;
                        GameObject eclairFXObj = Instantiate(player.eclairFX, new Vector3(WrapperPosition.x, WrapperPosition.y + 0.2f, WrapperPosition.z - 0.01f), new Quaternion());
                        eclairFXObj.transform.localScale = new Vector3(1, 1, 1);
                    }
                    else
                    {
                        player.chargeBufferTimer += Time.deltaTime;
                    }
                }
            }
            else
            {
                // Releasing the charge clears the buffer but keeps ChargeLevel as it is.
                player.chargeBufferTimer = 0;
            }
        }
    }

    public override void LateUpdate()
    {
        base.LateUpdate();

        if (IsPaused)
        {
            return;
        }

        // A ForcedProfondeur of 0 keeps the current z, and the depth is only written while
        // walking.
        float z = ForcedProfondeur == 0 ? WrapperPosition.z : ForcedProfondeur;
        if (IsWalking) WrapperPosition = new Vector3(WrapperPosition.x, WrapperPosition.y, z);

        // Zero leaves the scale alone. Otherwise the x sign follows opposite rules: facing right,
        // forcedScale 1.2 gives (1.2, 1.2, 1.2) for a player and (-1.2, 1.2, 1.2) for anyone else.
        if (forcedScale != 0)
        {
            Vector3 vectorScale = new Vector3(forcedScale, forcedScale, forcedScale);
            if (IsPlayer())
            {
                vectorScale.x = PositionRight ? vectorScale.x : -vectorScale.x;
            }
            else
            {
                vectorScale.x = PositionRight ? -vectorScale.x : vectorScale.x;
            }
            Wrapper.transform.localScale = vectorScale;
        }
    }

    //RENVOIE TRUE LORSQU'IL EST A LA POSITION CIBLE, FALSE AUTREMENT
    public bool WalkToPoint(Vector2 point, float vitesseDeMarcheX = 1, float vitesseDeMarcheY = 1, bool collide = true, bool walk = true)
    {
        WrapperCollider.enabled = collide;
        FullGroundTrigger.enabled = collide;

        if (walk && !IsWalking)
        {
            IsWalking = true;
        }
        else if (!walk)
        {
            IsWalking = false;
        }

        Vector2 pos = new Vector2(Wrapper.transform.localPosition.x, Wrapper.transform.localPosition.y);

        if (pos.x < point.x)
        {
            PositionRight = true;
        }
        else if (pos.x > point.x)
        {
            PositionRight = false;
        }

        bool xOk = false;
        bool yOk = false;

        //X
        if (Mathf.Abs(pos.x - point.x) <= Time.deltaTime * vitesseDeMarcheX)
        {
            Wrapper.transform.localPosition = new Vector3(point.x, Wrapper.transform.localPosition.y, Wrapper.transform.localPosition.z);
            xOk = true;
        }
        else
        {
            int xCoeff = point.x > Wrapper.transform.localPosition.x ? 1 : -1;
            Wrapper.transform.localPosition = new Vector3(Wrapper.transform.localPosition.x + xCoeff * Time.deltaTime * vitesseDeMarcheX, Wrapper.transform.localPosition.y, Wrapper.transform.localPosition.z);
        }

        //Y
        if (Mathf.Abs(pos.y - point.y) <= Time.deltaTime * vitesseDeMarcheY)
        {
            Wrapper.transform.localPosition = new Vector3(Wrapper.transform.localPosition.x, point.y, Wrapper.transform.localPosition.z);
            yOk = true;
        }
        else
        {
            int yCoeff = point.y > Wrapper.transform.localPosition.y ? 1 : -1;
            Wrapper.transform.localPosition = new Vector3(Wrapper.transform.localPosition.x, yCoeff * Time.deltaTime * vitesseDeMarcheY + Wrapper.transform.localPosition.y, Wrapper.transform.localPosition.z);
        }

        return xOk && yOk;
    }

    public void DisableColliders()
    {
        RigidBody.simulated = false;
        AnimatorRigidBody.simulated = false;
        FullGroundTrigger.enabled = false;
        WrapperCollider.enabled = false;
        HurtBoxTrigger.enabled = false;
    }

    public void EnableColliders()
    {
        RigidBody.simulated = true;
        AnimatorRigidBody.simulated = true;
        FullGroundTrigger.enabled = true;
        WrapperCollider.enabled = true;
        HurtBoxTrigger.enabled = true;
    }

}
