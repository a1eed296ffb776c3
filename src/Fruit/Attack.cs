using System;
using Microsoft.Xna.Framework;

namespace Fruit
{
    /// <summary>
    /// A timed or one-shot effect applied to the opposing player; AttackManager owns its lifetime.
    /// </summary>
    public abstract class Attack
    {
		/// <summary>
		/// The player that being affected by this attack
		/// </summary>
		protected Player opponent;

		/// <summary>
		/// Advanced by AttackManager.Update; when it reaches Duration the attack is undone.
		/// </summary>
		protected TimeSpan elapsedTime;

		public Attack( Player opponent )
		{
			this.opponent = opponent;
		}

		public abstract AttackTypes AttackType
		{
			get;
		}

		/// <summary>
		/// Sets this attack going against the opponent.
		/// </summary>
		public virtual void DoAttack()
		{}

		/// <summary>
		/// Undoes this attack and sets the opponent back to the state
		/// they were in.
		/// </summary>
		public virtual void UndoAttack()
		{}

		/// <summary>
		/// One-time attacks are removed on the next update without ever calling UndoAttack.
		/// </summary>
		public virtual bool IsOneTimeUse
		{
			get { return false; }
		}

		public virtual TimeSpan Duration
		{
			get { return TimeSpan.FromSeconds(1); }
		}

        public virtual string Name
        {
            get { return ""; }
        }

		public TimeSpan ElapsedTime
		{
			get { return elapsedTime; }
			set { elapsedTime = value; }
		}

		public Player Opponent
		{
			get { return opponent; }
		}

		/// <summary>
		/// Checked before DoAttack; a false value means the attack is dropped.
		/// </summary>
		public virtual bool CanAttack
		{
			get { return true; }
		}
    }
}
