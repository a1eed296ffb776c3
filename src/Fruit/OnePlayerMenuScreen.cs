/*
 * Lists the four single-player modes and opens each mode's own screen when it is chosen. The
 * entries are created in one order but added as marathon, timed, quest, battle, and that added
 * order is the one shown.
 */
using System;

namespace Fruit
{
    public class OnePlayerMenuScreen : MenuScreen
    {
        public OnePlayerMenuScreen()
            : base("1 Player")
        {
            MenuEntry questMenuEntry = new MenuEntry(this, "Quest Mode");
            questMenuEntry.HelpText = "Play through a series of challenges to get quest points.";
            questMenuEntry.Selected += new EventHandler<EventArgs>(questMenuEntry_Selected);

            MenuEntry marathonMenuEntry = new MenuEntry(this, "Marathon Mode");
            marathonMenuEntry.HelpText = "Play to get the highest level.  Levels get increasingly difficult as you progress.";
            marathonMenuEntry.Selected += new EventHandler<EventArgs>(marathonMenuEntry_Selected);

            MenuEntry timedMenuEntry = new MenuEntry(this, "Time Attack Mode");
            timedMenuEntry.HelpText = "Play to beat your hi-score in one of four difficulties.";
            timedMenuEntry.Selected += new EventHandler<EventArgs>(timedMenuEntry_Selected);

            MenuEntry battleMenuEntry = new MenuEntry(this, "Battle Vs. Computer");
            battleMenuEntry.HelpText = "Battle increasingly difficult computer AI programs.";
            battleMenuEntry.Selected += new EventHandler<EventArgs>(battleMenuEntry_Selected);

            // The display order follows these Add calls, not the order the entries were built
            // above.
            MenuEntries.Add(marathonMenuEntry);
            MenuEntries.Add(timedMenuEntry);
            MenuEntries.Add(questMenuEntry);
            MenuEntries.Add(battleMenuEntry);
        }

        private void questMenuEntry_Selected(object sender, EventArgs e)
        {
            // Each handler builds a new screen instance, so entering a mode again starts from that
            // screen's fresh state.
            this.ScreenManager.AddScreen(new QuestScreen());
        }

        private void backMenuEntry_Selected(object sender, EventArgs e)
        {
            this.ExitScreen();
        }

        private void battleMenuEntry_Selected(object sender, EventArgs e)
        {
            this.ScreenManager.AddScreen(new ComputerBattleMenuScreen());
        }

        private void timedMenuEntry_Selected(object sender, EventArgs e)
        {
            this.ScreenManager.AddScreen(new TimedGameSetupScreen());
        }

        private void marathonMenuEntry_Selected(object sender, EventArgs e)
        {
            this.ScreenManager.AddScreen(new MarathonMenuScreen());
        }
    }
}
