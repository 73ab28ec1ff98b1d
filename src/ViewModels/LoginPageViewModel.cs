/*
 * Signs a user in through the /account/login endpoint and, on success, stores the user's ID and
 * name as JSON under the "Credentials" user setting.
 */
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Fenrito.TV.App.Helpers;
using Fenrito.TV.App.Models;
using Xamarin.Forms;

namespace Fenrito.TV.App.ViewModels
{
    public class LoginPageViewModel: BaseViewModel
    {
        /// <summary>
        /// Returns true only after a successful reply has been stored. A 404, whether seen on the
        /// response or inside a WebException, returns false without any message; every other
        /// failure, including EnsureSuccessStatusCode throwing on other error codes, is sent on
        /// MessagingCenter and also yields false.
        /// </summary>
        public async Task<bool> Login(string p_Username, string p_Password)
        {
            try
            {
                var req = new LoginReq() { UserName = p_Username, Password = p_Password };

                using (var client = new HttpClient())
                {
                    var json = JsonConvert.SerializeObject(req);

                    client.AddFenritoAuthHeader(Fenrito.TV.App.App.API_USERNAME, Fenrito.TV.App.App.API_PASSWORD);

                    HttpResponseMessage response = await client.PostAsync(Helpers.Utilities.UrlFormatter("/account/login"), new StringContent(json));

                    if (response.StatusCode == HttpStatusCode.NotFound)
                        return false;

                    response.EnsureSuccessStatusCode();

                    var responseString = await response.Content.ReadAsStringAsync();

                    var result = JsonConvert.DeserializeObject<LoginRootNode>(responseString);

                    // Only the ID from the reply and the given username are saved; the password
                    // isn't kept.
                    Helpers.UserSettings.SetStringSetting("Credentials", JsonConvert.SerializeObject(new Credentials() { ID = result.Entity.User.ID, Username = p_Username }));
                    return true;
                }
            }
            catch (WebException ex)
            {
                if ((ex.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.NotFound)
                {
                    return false;
                }
                MessagingCenter.Send<Exception>(ex, "Exception");
            }
            catch (Exception ex)
            {
                MessagingCenter.Send(ex, "Exception");
            }
            return false;
        }
    }
}
