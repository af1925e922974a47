/*
 * Each frame, while a fight is playing and unpaused, forwards named Options keys to
 * FightController.get, passing false on every call.
 */
using UnityEngine;


public class FightInput : MonoBehaviour
{
	void Update()
	{	
		if (FightController.get && FightController.get.playing && !FightController.get.paused)
		{
			// Pressing Action3 starts the charge and releasing it fires the attack.
			if (Options.GetKeyDown("Action3")) FightController.get.ChargeThornax(false);
			if (Options.GetKeyUp("Action3")) FightController.get.ThornaxAttack(false);

			if (Options.GetKeyDown("Action2")) FightController.get.HeavyAttack(false);
			if (Options.GetKeyDown("Action1")) FightController.get.LightAttack(false);

			// These calls repeat every frame the key is held.
			if (Options.GetKey("Up")) FightController.get.DodgeIn(false);
            if (Options.GetKey("Down")) FightController.get.DodgeOut(false);
            if (Options.GetKey("Action4")) FightController.get.StartParry(false);
            if (Options.GetKeyUp("Action4")) FightController.get.StopParry(false);

            // Right wins when both directions are held.
            if (Options.GetKey("Right"))
                FightController.get.MoveRight(false);
            else if (Options.GetKey("Left"))
                FightController.get.MoveLeft(false);

            if ((Options.GetKeyUp("Right") || Options.GetKeyUp("Left")))
            {
                // Releasing one direction while still holding the other keeps moving instead of
                // stopping.
                if (!Options.GetKey("Right") && !Options.GetKey("Left")) 
                    FightController.get.StopMove(false);
            }
		}
	}
}
