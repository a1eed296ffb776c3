/*
 * Reverses the opponent's controls for 15 seconds. AttackManager.Update times the expiry and then
 * calls UndoAttack.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Fruit
{
    public class ReverseControlsAttack : Attack
    {
		public ReverseControlsAttack( Player opponent)
			: base( opponent )
        {}

        public override void DoAttack()
        {
			opponent.ReverseControls = true;
        }

        public override void UndoAttack()
        {
			// Update calls UnsetAttack before this, so controls return to normal only when no
			// ReverseControlsAttack condition remains on the opponent, and overlapping attacks
			// stay in force.
			if ( !opponent.GetAttackConditionByType( typeof( ReverseControlsAttack ) ) )
			{
				opponent.ReverseControls = false;
			}
        }

        public override TimeSpan Duration
        {
            get { return TimeSpan.FromSeconds(15); }
        }

        public override string Name
        {
            get { return "Reversed Controls!" ; }
        }

		public override AttackTypes AttackType
		{
			get{ return AttackTypes.ReverseControls; }
		}
    }
}
