/*
 * Checks the payment-link queries of cls_marketplace. It covers a club's links for the current
 * club year with their logo and club image addresses, and who is registered on a link as seen by
 * club, district and list. It also covers one member's registration with its payment heads, edits
 * that update or insert registrations, event-link registration with its lists, and a club's
 * WhatsApp and email balance. Each test inserts its own district under a distinct number and
 * builds clubs, members and links on it. Many ids and counts come back as strings, so they are
 * compared in ToString form.
 */
using System.Data;
using System.Linq;
using RalneVik.Library.ValvaVio_BO;
using Xunit;

namespace RalneVik.Library.Tests
{
    public class PaymentLinkTests
    {
        /// <summary>
        /// The folder of the link logo and event image addresses the queries build.
        /// </summary>
        const string UserFolder = Db.Url + "Documents/Paymentlink/user42/";
        /// <summary>
        /// The folder of club image addresses.
        /// </summary>
        const string Thumb = Db.Url + "Documents/Group/thumb/";

        [Fact]
        public void AClubsLinksOfTheClubYearWithImageAddresses()
        {
            int district = Db.Insert("district_master", "DistrictNumber", "J7");
            int club = Db.Club(district, "club.png");
            Db.Link(club, Db.ClubYear);
            Db.Link(club, Db.ClubYear, " ");
            // A link of another year, which getalllink must leave out, so only the two
            // current-year links are listed.
            Db.Link(club, "2001-2002");

            DataTable links = cls_marketplace.getalllink(club).Tables[0];
            // Of the two current-year links, one yields a logo address; the other, made with a
            // single space, falls back to the gallery placeholder path.
            Assert.Equal(new[] { UserFolder + "logo.png", "~/images/No_ImagesGallery.png" }, Db.Column(links, "purposelogo"));
            // Both rows carry the owning club's image, since that column follows the club, not the
            // link.
            Assert.Equal(new[] { Thumb + "club.png", Thumb + "club.png" }, Db.Column(links, "club_image"));

            // The file server lacks missing.png; nogroupimg.png is the marker for no image.
            foreach (string image in new[] { "missing.png", "nogroupimg.png" })
            {
                int other = Db.Club(district, image);
                Db.Link(other, Db.ClubYear);
                // Either image name gives an empty club_image, and CheckFile below confirms the
                // missing file is reported as absent.
                Assert.Equal(new[] { "" }, Db.Column(cls_marketplace.getalllink(other).Tables[0], "club_image"));
            }
            Assert.False(cls_marketplace.CheckFile(Thumb + "missing.png"));
        }

        [Fact]
        public void WhoIsOnALinkByClubDistrictAndList()
        {
            int district = Db.Insert("district_master", "DistrictNumber", "J8");
            int owner = Db.Club(district, "club.png"), guest = Db.Club(district);
            int link = Db.Link(owner, Db.ClubYear);
            // The owner's member is registered with the extra argument 1 and the guest's member
            // without it.
            Db.Registration(link, Db.Member(owner), 1);
            int guestRow = Db.Registration(link, Db.Member(guest));

            // With both owner and guest passed, only the guest club's registration comes back.
            DataTable filtered = cls_marketplace.getallmembersagainstlink(link, owner, guest).Tables[0];
            Assert.Equal(new[] { guestRow.ToString() }, Db.Column(filtered, "pk_memberpayment_id"));
            Assert.Equal(new[] { UserFolder + "logo.png" }, Db.Column(filtered, "purposelogo"));
            // Background_image comes back empty rather than as a placeholder address.
            Assert.Equal(new[] { "" }, Db.Column(filtered, "Background_image"));
            // The _new variant, given 0, returns both registrations on the link.
            Assert.Equal(2, cls_marketplace.getallmembersagainstlink_new(link, 0).Tables[0].Rows.Count);

            // The third table of the district binding carries the event image address, and the
            // first lists districts, including this test's one.
            DataSet districts = cls_marketplace.BindDistrictlist(link);
            Assert.Equal(new[] { UserFolder + "ev.png" }, Db.Column(districts.Tables[2], "purposeeventimage"));
            Assert.Contains(districts.Tables[0].Rows.Cast<DataRow>(), r => (int)r["pk_district_master_id"] == district);

            DataSet clubs = cls_marketplace.BindClublist(link, owner);
            // paid_count is 1 for the owner club, whose registration was made with 1, and 0 for
            // the guest.
            Assert.Equal(new[] { "1", "0" }, Db.Column(clubs.Tables[0], "paid_count"));
            Assert.Equal(new[] { Thumb + "club.png" }, Db.Column(clubs.Tables[1], "club_image"));
            // Filtering by district instead of by owner club returns both clubs.
            Assert.Equal(2, cls_marketplace.BindClublist_new(link, district).Tables[0].Rows.Count);
        }

        [Fact]
        public void AMembersRegistrationWithItsLinkAndHeads()
        {
            int club = Db.Club(Db.Insert("district_master", "DistrictNumber", "J9"));
            int member = Db.Member(club);
            int link = Db.Link(club, Db.ClubYear);
            int row = Db.Registration(link, member, 1);
            Db.Insert("paymentlink_segregation", "fk_payment_id", link, "head_name", "Food", "amount", 300);
            Db.Insert("paymentlink_segregation", "fk_payment_id", link, "head_name", "Venue", "amount", 200);

            // getlinkDetails takes the registration id, while getlinkDetails_new reaches the same
            // row from member and link.
            Assert.Equal("Picnic", cls_marketplace.getlinkDetails(row).Tables[0].Rows[0]["purpose"]);
            Assert.Equal(new[] { row.ToString() }, Db.Column(cls_marketplace.getlinkDetails_new(member, link).Tables[0], "pk_memberpayment_id"));

            // Each head of the link is listed with the member's paid state, so both show 1 for
            // this paid registration.
            DataTable heads = cls_marketplace.GetSegregationListofpaymentlink(link, member).Tables[0];
            Assert.Equal(new[] { "Food", "Venue" }, Db.Column(heads, "head_name"));
            Assert.Equal(new[] { "1", "1" }, Db.Column(heads, "is_paid"));
        }

        [Fact]
        public void RegistrationEdits()
        {
            int club = Db.Club(Db.Insert("district_master", "DistrictNumber", "J10"));
            int member = Db.Member(club);
            int link = Db.Link(club, Db.ClubYear);
            int row = Db.Registration(link, member);

            // The update returns the row id when the row exists and 0 when it does not, as
            // int.MaxValue shows.
            Assert.Equal(row, cls_marketplace.UpdatememberDetails(row, 3, "Veg", "Ravi", 91, "9000000002", "ravi@example.org", "M", "late"));
            Assert.Equal("Veg|Ravi|late", Db.Scalar("SELECT CONCAT_WS('|', foodtype, partnername, remark) FROM memberpayment WHERE pk_memberpayment_id = @p0", row));
            Assert.Equal(0, cls_marketplace.UpdatememberDetails(int.MaxValue, 3, "Veg", "", 91, "", "", "", ""));

            // Id 0 inserts a registration. Passing the returned id back updates it in place: the
            // name changes and the amount goes from "500" to 750m with no new id.
            DataRow added = cls_marketplace.UpdatememberDetails_New(0, link, member, "Asha", 91, "9000000001", "asha@example.org", 2, 1, "", 91, "", "", "", "", "3141", "Club", "500").Tables[0].Rows[0];
            int id = (int)added["pk_memberpayment_id"];
            DataRow changed = cls_marketplace.UpdatememberDetails_New(id, link, member, "Asha K", 91, "9000000001", "asha@example.org", 2, 1, "", 91, "", "", "", "", "3141", "Club", "750").Tables[0].Rows[0];
            Assert.Equal(id, (int)changed["pk_memberpayment_id"]);
            Assert.Equal("Asha K", changed["member_name"]);
            Assert.Equal(750m, changed["amount"]);
        }

        [Fact]
        public void RegisterOnAnEventLinkAndReadItsLists()
        {
            int district = Db.Insert("district_master", "DistrictNumber", "J11");
            int club = Db.Club(district);
            int member = Db.Member(club);
            int link = Db.Link(club, Db.ClubYear, "logo.png", 1);

            // Id 0 creates the registration, and the transaction id T-11 passed last is stored on
            // it.
            DataRow row = cls_marketplace.AddupdateEventPaymentlinkMemberdetails(0, link, member, "Asha", 91, "9000000001", "asha@example.org", 2, 1, "Ravi", 91, "9000000002", "ravi@example.org", "M", "", "J11", "Club", "500", "r1", "r2", 4, "T-11").Tables[0].Rows[0];
            int id = (int)row["pk_memberpayment_id"];
            Assert.Equal("T-11", row["transaction_id"]);

            Assert.Equal("Ravi", cls_marketplace.getEventpaymentlinkDetails(member, link).Tables[0].Rows[0]["partnername"]);
            // Here too the logo address is in the third table.
            Assert.Equal(new[] { UserFolder + "logo.png" }, Db.Column(cls_marketplace.EventpaymentlinkDistrictlist(link).Tables[2], "purposelogo"));
            Assert.Equal(new[] { club.ToString() }, Db.Column(cls_marketplace.EventpaymentlinkBindClublist_new(link, district).Tables[0], "pk_group_master_id"));
            Assert.Equal(new[] { id.ToString() }, Db.Column(cls_marketplace.getEventpaymentlink_memberlist(link, club).Tables[0], "pk_memberpayment_id"));
        }

        [Fact]
        public void AClubsMessagingBalance()
        {
            int club = Db.Club(Db.Insert("district_master", "DistrictNumber", "J12"));
            Db.Insert("whatsapp_email_balance", "fk_groupmaster_id", club, "whatsapp_balance", 120, "email_balance", 900);
            // The club id goes in as a string, and the balances come back as ints.
            DataRow row = cls_marketplace.GetWhatsAPPEmailCount(club.ToString()).Tables[0].Rows[0];
            Assert.Equal(new object[] { 120, 900 }, new[] { row["whatsapp_balance"], row["email_balance"] });
        }
    }
}
