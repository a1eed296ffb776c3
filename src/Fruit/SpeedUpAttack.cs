using System;

namespace Fruit
{
    public class SpeedUpAttack : Attack
    {
        public SpeedUpAttack(Player opponent)
			: base( opponent )
        {}

        public override void DoAttack()
        {
			// Stacked speed-up attacks each add 10, but an undo only subtracts 10 once no other
			// speed-up attack is active.
			opponent.Level += 10;
        }

        public override void UndoAttack()
        {
			if ( !opponent.GetAttackConditionByType( typeof( SpeedUpAttack ) ) )
			{
				opponent.Level -= 10;
			}
        }

        public override TimeSpan Duration
        {
            get { return TimeSpan.FromSeconds(15); }
        }

        public override string Name
        {
            get { return "Difficulty Up!"; }
        }

		public override AttackTypes AttackType
		{
			get { return AttackTypes.SpeedUp; }
		}
    }
}
