/*
 * Checks the ClickToSearch popup view model: the show and hide messages it sends for mouse and
 * activation events, the Consult switch for a short code, and the document search URL.
 */
using ClickToSearch.Model;
using ClickToSearch.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using System.Collections.Generic;
using Xunit;

namespace Tests
{
    public class ClickToSearchTests
    {
        [Fact]
        public void PopupStaysShownWhileActiveOrUnderTheMouse()
        {
            MainViewModel popup = new ViewModelLocator().MainViewModel;
            List<string> sent = new List<string>();
            // Using the list as recipient lets Unregister remove just this handler, so later tests
            // see no leftover recipient.
            Messenger.Default.Register<NotificationMessage>(sent, m => sent.Add(m.Notification));

            popup.MouseWindowCommand.Execute("MouseEnter");
            popup.MouseWindowCommand.Execute("MouseLeave");
            popup.MouseWindowCommand.Execute("Activated");
            popup.MouseWindowCommand.Execute("MouseLeave");
            popup.MouseWindowCommand.Execute("Deactivated");
            popup.DisplayWindowCommand.Execute(null);
            Messenger.Default.Unregister(sent);

            // Traced: enter shows; leaving while inactive hides; activation shows; leaving while
            // active still shows; deactivation hides; the display command shows.
            Assert.Equal(new[] { "ShowMainView", "HideMainView", "ShowMainView", "ShowMainView", "HideMainView", "ShowMainView" }, sent);
        }

        [Fact]
        public void ShortCodeLeavesConsultOff()
        {
            MainViewModel popup = new ViewModelLocator().MainViewModel;
            // Set true first so the test sees the setter turn it off for a five-character code.
            popup.ConsultEnable = true;

            popup.CodeArticle = "X1234";

            Assert.False(popup.ConsultEnable);
        }

        [Fact]
        public void DocumentSearchUrlCarriesThePartNumber()
        {
            Assert.Contains("&SRC_V1=008778A01&", new GED { CodeArticle = "008778A01" }.GetXimmURL);
        }
    }
}
