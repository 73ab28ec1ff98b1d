/*
 * Stores and reads string values by key in the app's default Android shared preferences.
 */
using Android.App;
using Android.Content;
using Android.Preferences;
using System;
using System.Text;

namespace Fenrito.TV.App.Helpers
{
    class UserSettings
    {
        public static void SetStringSetting(string SettingName, string Value)
        {
            ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(Application.Context);

            ISharedPreferencesEditor editor = prefs.Edit();

            editor.PutString(SettingName, Value);

            // Commit writes the change synchronously before returning.
            editor.Commit();
        }

        public static String GetStringSetting(string SettingName)
        {
            ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(Application.Context);

            // A missing key gives an empty string, so an absent setting and a stored empty value
            // look the same.
            return prefs.GetString(SettingName, string.Empty);
        }
    }
}
