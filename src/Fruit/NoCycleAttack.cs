/*
 * Stops the opponent from cycling for 15 seconds. AttackManager.Update times the expiry and then
 * calls UndoAttack.
 */
using System;
using Microsoft.Xna.Framework;

namespace Fruit
{
    public class NoCycleAttack : Attack
    {
        public NoCycleAttack( Player opponent )
			: base( opponent )
        {}

        public override void DoAttack()
        {
			opponent.CanCycle = false;
        }

        public override void UndoAttack()
        {
			// Update calls UnsetAttack before this, so CanCycle comes back only if the opponent
			// reports no remaining NoCycleAttack condition.
			if ( !opponent.GetAttackConditionByType( typeof( NoCycleAttack ) ) )
			{
				opponent.CanCycle = true;
			}
        }

        public override TimeSpan Duration
        {
            get { return TimeSpan.FromSeconds(15); }
        }

        public override string Name
        {
            get { return "Can't Cycle!" ; }
        }

		public override AttackTypes AttackType
		{
			get{ return AttackTypes.NoCycle; }
		}
    }
}
