using System;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace Fruit
{
    public static class AttackManager
    {
        /// <summary>
        /// Gets a random attack type
        /// </summary>
        /// <returns></returns>
        public static AttackTypes GetRandomAttackType( )
        {
			// A new generator is seeded each call from the current millisecond, so two calls in
			// the same millisecond return the same type.
			Random random = new Random(DateTime.Now.Millisecond);
			// The upper bound is exclusive, so this yields values 0 to 3 only.
			return (AttackTypes)random.Next(0, (int)AttackTypes.NumAttackTypes);
        }

        /// <summary>
        /// Does an attack using the given type.
        /// </summary>
        /// <param name="type"></param>
		public static bool DoAttack( AttackTypes type, Player attacker, Player opponent)
        {
            Attack attack;

            switch (type)
            {
                case AttackTypes.ReverseControls:
                    attack = new ReverseControlsAttack(opponent);
                    break;
                case AttackTypes.NoCycle:
                    attack = new NoCycleAttack(opponent);
                    break;
                case AttackTypes.ExtraRow:
                    attack = new ExtraRowAttack(opponent);
                    break;
                case AttackTypes.SpeedUp:
                    attack = new SpeedUpAttack(opponent);
                    break;
				// An unknown type falls back to reversed controls.
				default:
					attack = new ReverseControlsAttack(opponent);
                    break;
            }

			//determine if the attack can even be done at the current time.
            bool canAttack = attack.CanAttack;
            if (canAttack)
            {
                // The order matters here: the attack is tracked, applied, then registered on the
                // opponent for the duplicate checks done in UndoAttack.
                attacks.Add(attack);
                attack.DoAttack();

				opponent.SetAttack(attack);
            }

			return canAttack;
        }

        /// <summary>
        /// Updates all the active attacks.
        /// </summary>
        /// <param name="gameTime">A GameTime instance of the time that's passing in the game.</param>
        public static void Update(GameTime gameTime)
        {
            // Iterates backwards so RemoveAt does not skip the next element.
            for ( int i = attacks.Count - 1; i >= 0; i-- )
            {
                Attack attack = attacks[i];
                
                if ( !attack.IsOneTimeUse )
                {
                    attack.ElapsedTime += gameTime.ElapsedGameTime;

                    if (attack.ElapsedTime >= attack.Duration)
                    {
						// Unregisters first, so UndoAttack's check for another attack of the same
						// kind ignores this one.
						Player opponent = attack.Opponent;
						opponent.UnsetAttack( attack );
                        attack.UndoAttack();
                        attacks.RemoveAt(i);
                    }
                } 
                else
                {
                    //immediately remove attacks that
                    //only occur once, there is no timer involved.
                    attacks.RemoveAt(i);
                }
            }
        }

        private static List<Attack> attacks = new List<Attack>();
    }
}
