/*
 * Sends HTML mail through cls_marketplace.SendEmailWithNoReply and checks the delivered message in
 * a local Maildir, where an empty string is the success result. It then checks failures: a
 * malformed sender throws FormatException, and a port nobody listens on makes the method return
 * ServerError instead of throwing.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using RalneVik.Library.ValvaVio_BO;
using Xunit;

namespace RalneVik.Library.Tests
{
    public class NoReplyMailTests
    {
        // The Maildir of the SMTP stand-in that tests/run.sh starts.
        const string Maildir = "/tmp/ralnevik-test/mail/new";

        [Fact]
        public void AMailArrivesWithItsHeadersAndBody()
        {
            // A fresh Guid in the subject picks this test's message out of any mail already in the
            // folder.
            string subject = "Dues reminder " + Guid.NewGuid();
            string result = cls_marketplace.SendEmailWithNoReply("noreply@example.org", "asha@example.org", "ravi@example.org", subject, "<p>Your dues are open.</p>");
            Assert.Equal("", result);

            string mail = Directory.GetFiles(Maildir).Select(File.ReadAllText).Single(m => m.Contains(subject));
            Assert.Contains("To: asha@example.org", mail);
            Assert.Contains("Cc: ravi@example.org", mail);
            Assert.Contains("Content-Type: text/html", mail);
            Assert.Contains("<p>Your dues are open.</p>", mail);
        }

        [Fact]
        public void SendFailuresAndBadAddresses()
        {
            Assert.Throws<FormatException>(() => cls_marketplace.SendEmailWithNoReply("not an address", "asha@example.org", "", "s", "b"));

            // Nothing listens on port 1.
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // Saving the config and calling RefreshSection drops the cached appSettings, so the
            // next send reads port 1.
            config.AppSettings.Settings["portnorply"].Value = "1";
            config.Save();
            ConfigurationManager.RefreshSection("appSettings");
            try
            {
                Assert.Equal("ServerError", cls_marketplace.SendEmailWithNoReply("noreply@example.org", "asha@example.org", "", "s", "b"));
            }
            finally
            {
                // The finally block restores port 8025 even when the assertion fails, so later
                // mail tests still reach the server.
                config.AppSettings.Settings["portnorply"].Value = "8025";
                config.Save();
                ConfigurationManager.RefreshSection("appSettings");
            }
        }
    }
}
