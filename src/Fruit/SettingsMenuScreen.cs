using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Fruit
{
    /// <summary>
    /// The options screen is brought up over the top of the main menu
    /// screen, and gives the user a chance to configure the game
    /// in various ways.
    /// </summary>
    public class SettingsMenuScreen : MenuScreen
    {
        SelectionMenuEntry musicVolumeEntry;
        SelectionMenuEntry effectsVolumeEntry;


        /// <summary>
        /// Constructor.
        /// </summary>
        public SettingsMenuScreen()
            : base("Settings")
        {
            // Twenty-one steps from 0% to 100% in 5% increments. Index i stands for volume i * 5 /
            // 100, so index 13 shows "65%" and means 0.65.
            string[] selectionStrings = new string[21];
            for (int i = 0; i < 21; i++)
            {
                selectionStrings[i] = string.Format("{0}%", (i * 5));
            }

            // Create our menu entries.
            musicVolumeEntry = new SelectionMenuEntry(this, "Music Volume", selectionStrings);
            musicVolumeEntry.SelectedIndexChanged += musicVolumeEntry_SelectedIndexChanged;

            effectsVolumeEntry = new SelectionMenuEntry(this, "Sound Effects Volume", 
                selectionStrings);
            effectsVolumeEntry.SelectedIndexChanged += effectsVolumeEntry_SelectedIndexChanged;
            
            // Set the selected entry to the current music volume settings
            // 0.5 volume being the half level and the twentieth volume being full volume
            musicVolumeEntry.SelectedItemIndex = (int)((FruitGame.SaveData.MusicVolume * 100) / 5);
            musicVolumeEntry.HelpText = "Increase/decrease music volume.";

            // Volume to index: 0.5 * 100 / 5 gives 10. The cast truncates, so a saved value
            // between steps shows as the lower step.
            effectsVolumeEntry.SelectedItemIndex = (int)((FruitGame.SaveData.EffectsVolume * 100) / 5);
            effectsVolumeEntry.HelpText = "Increase/decrease sound effects volume.";

            // Add entries to the menu.
            MenuEntries.Add(musicVolumeEntry);
            MenuEntries.Add(effectsVolumeEntry);

            // Clear ui elements to not conflict with the above code
            ControllerUIHelper.ClearUIElements();

            ControllerUIHelper.RegisterUIElement("Restore Defaults", Buttons.Y);
            ControllerUIHelper.AddBackUIElement();
            
        }

        public override void HandleInput(InputState input)
        {
            // Normal menu navigation runs first, then the extra Y button is checked.
            base.HandleInput(input);

            // Extra bit of code to take care of restoring defaults with the gamepad
            if (input.IsNewButtonPress(Buttons.Y))
            {
                RestoreDefaults();

                AudioManager.PlayCue(AudioCues.MenuSelect);
            }
        }

        private void RestoreDefaults()
        {
            // Both the live audio and the saved data are set, so the change applies now and is
            // kept. Full volume is index 20.
            AudioManager.SetMusicVolume(1.0f);
            FruitGame.SaveData.MusicVolume = 1.0f;

            AudioManager.SetSoundEffectsVolume(1.0f);
            FruitGame.SaveData.EffectsVolume = 1.0f;

            // Set their values to one shown by the above code
            this.effectsVolumeEntry.SelectedItemIndex = 20;
            this.musicVolumeEntry.SelectedItemIndex = 20;
        }
        
        void effectsVolumeEntry_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Change the sound effects volume
            float val = effectsVolumeEntry.SelectedItemIndex * 5 / 100.0f;
            // Index to volume: 13 * 5 is computed as an integer (65), then divided by 100.0f to
            // give 0.65. The saved value is kept in step with what is playing.
            AudioManager.SetSoundEffectsVolume(val);
            FruitGame.SaveData.EffectsVolume = val;
        }

        void musicVolumeEntry_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Change the music volume
            float val = musicVolumeEntry.SelectedItemIndex * 5 / 100.0f;
            AudioManager.SetMusicVolume(val);
            FruitGame.SaveData.MusicVolume = val;
        }
    }
}
