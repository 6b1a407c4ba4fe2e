/*
 * Turns a table into a raised platform. While a character's small ground trigger stays in the
 * table's trigger, the character is at height 0.4, is not descending, and is not on layer 10, it
 * is landed on top if its body center lies inside the top trigger. Landing ends a jump or a fall
 * at height 0.4, gives the character the table's depth, and moves its wrapper to layer 10, which
 * TopTableTrigger resets when the character leaves the top.
 */
using UnityEngine;

public class Table : MonoBehaviour
{

    GameObject wrapper;
    Collider2D topTableCollider;

    private void Start()
    {
        this.wrapper = this.transform.parent.gameObject;
        // The table's z is set to its y plus 0.17; LandOnLvl10 later copies this z into the
        // character's ProfondeurEtage.
        this.wrapper.transform.position = new Vector3(this.wrapper.transform.position.x, this.wrapper.transform.position.y, this.wrapper.transform.position.y + 0.17f);
        // The top trigger is found by a path under the wrapper's name, so it is looked up under
        // the first object carrying that name.
        this.topTableCollider = GameObject.Find(this.wrapper.name + "/topTableTrigger").GetComponent<Collider2D>();
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "smallGroundTrigger")
        {
            // The character is the object named animator that sits under the same parent as the
            // trigger.
            Character character = GameObject.Find(other.transform.parent.name + "/animator").GetComponent<Character>();

            // Height is rounded to tenths so that 0.4 still matches despite float error; e.g. 0.38
            // gives 4 while 0.34 gives 3.
            int hauteur = (int)Mathf.Round(character.Hauteur * 10);
            if (hauteur == 4 && !character.DescentDuLvl10 && character.Wrapper.layer != 10) //quand au dessus table
            {
                LandOnLvl10(character);
            }
        }
    }

    Rect topTableBounds2D()
    {
        return new Rect(this.topTableCollider.transform.position.x, this.topTableCollider.transform.position.y, this.topTableCollider.bounds.size.x, this.topTableCollider.bounds.size.y);
    }

    void LandOnLvl10(Character character)
    {
        Bounds topTableB = this.topTableCollider.bounds;
        // The bounds' z is set to 0 so that the character's 2D center, whose z is 0, can fall
        // inside them whatever the table's depth.
        topTableB.center = new Vector3(topTableB.center.x, topTableB.center.y, 0);
        Vector2 characterCenter = new Vector2(character.SmallBodyTrigger.bounds.center.x, character.SmallBodyTrigger.bounds.center.y);
        if (topTableB.Contains(characterCenter))
        {
            // si le personnage joue l'anim de descente
            if (character.JumpPhase == 2)
            {
                // si la phase d'atterrissage est jouées
                character.JumpPhase = 3;
                character.CharAnimator.Play("jump_recover");

                character.Hauteur = 0.4f;
                character.ProfondeurEtage = this.wrapper.transform.position.z;
                character.Wrapper.layer = 10;
                // The model's local y is set to 0.4 to match Hauteur.
                character.transform.localPosition = new Vector3(character.transform.localPosition.x, 0.4f, character.transform.localPosition.z);
            }
            else if (character.FallPhase > 1)
            {
                character.RemoveForceSprite();
                character.VitesseX = 0;
                if (character.Life > 0)
                {
                    character.IsStandingUp = true;
                }
                else
                {
                    character.IsDying = true;
                }
                character.FallPhase = 0;

                character.Hauteur = 0.4f;
                character.ProfondeurEtage = this.wrapper.transform.position.z;
                character.Wrapper.layer = 10;
                character.transform.localPosition = new Vector3(character.transform.localPosition.x, 0.4f, character.transform.localPosition.z);
            }
        }
    }
}
