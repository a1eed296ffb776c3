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
			// Speed-up attacks do not stack: only the first adds 10, and the undo subtracts 10
			// once no other speed-up attack is active.
			if ( !opponent.GetAttackConditionByType( typeof( SpeedUpAttack ) ) )
			{
				opponent.Level += 10;
			}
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
