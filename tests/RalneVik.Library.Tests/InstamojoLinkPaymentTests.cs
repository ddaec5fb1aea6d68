/*
 * Exercises the Instamojo path of a payment-link registration in cls_marketplace against a real
 * database. The first test stores a payment request id and redirect on a registration row, records
 * the request details, and marks the registration paid and then failed. It then creates a
 * registration for a member who has none, and finds members by payment id. A second test checks
 * that a payment for an unknown profile id adds no row and leaves an existing registration's ids
 * as they were. A third stores a settlement and then updates it by its settlement id.
 */
using System.Data;
using RalneVik.Library.ValvaVio_BO;
using Xunit;

namespace RalneVik.Library.Tests
{
    public class InstamojoLinkPaymentTests
    {
        /// <summary>
        /// Looks up the memberpayment row whose pk_memberpayment_id equals id; it is called again
        /// in each assertion rather than kept, so each check sees the latest write.
        /// </summary>
        static DataRow Registration(int id) => Db.Row("memberpayment", "pk_memberpayment_id", id);

        [Fact]
        public void ALinkPaidThroughInstamojo()
        {
            int club = Db.Club(Db.Insert("district_master", "DistrictNumber", "J14"));
            int member = Db.Member(club), newcomer = Db.Member(club);
            int link = Db.Link(club, Db.ClubYear);
            int row = Db.Registration(link, member);

            // The assertion joins request id and redirect URL with a space, so one comparison
            // checks both; the webhook address is not checked.
            cls_marketplace.UpdateEventPayment_RequestID("J14-REQ-1", row, "http://127.0.0.1/back", "http://127.0.0.1/hook");
            Assert.Equal("J14-REQ-1 http://127.0.0.1/back", Registration(row)["payment_request_id"] + " " + Registration(row)["redirect_url"]);

            // pscheduled_at is a single space, and the assertion below expects DBNull, so a blank
            // schedule has to be stored as NULL rather than as text.
            cls_marketplace.Paymentlin_addupdatepaymentlindetails(new cls_Instamojo { Tpk_memberpayment_id = row, TFk_payment_id = link, TFk_member_master_profile_id = member, pid = "J14-REQ-1", pbuyer_name = "Asha", pamount = 500, pscheduled_at = " " });
            DataRow request = Db.Query("SELECT * FROM instamojo_payment_request WHERE pid = 'J14-REQ-1'").Rows[0];
            // The request row must point back to the registration through fk_memberpayment_id, and
            // the amount 500 comes back as decimal 500m.
            Assert.Equal(new object[] { row, 500m, System.DBNull.Value }, new[] { request["fk_memberpayment_id"], request["pamount"], request["pscheduled_at"] });

            // is_paid comes back as sbyte 1, the type a MySQL TINYINT reads as, so comparing with
            // int 1 would fail.
            Assert.Equal((sbyte)1, cls_marketplace.AddUpdateMemberonlineonlineentry_New(link, member, row, "J14-PAY-1", "Credit", "J14-REQ-1").Tables[0].Rows[0]["is_paid"]);
            // Called after the paid entry, so the assertion shows that a Failed status overrides
            // it: is_paid drops from 1 to 0.
            cls_marketplace.Update_IPaidunpaidEventpaymentlinkflag(link, row, "J14-PAY-1", "Failed", "J14-REQ-1", 1);
            Assert.Equal("Failed 0", Registration(row)["payment_status"] + " " + Registration(row)["is_paid"]);

            // A member with no registration on the link gets one.
            DataRow added = cls_marketplace.AddUpdateMemberonlineonlineentry(link, newcomer, "J14-PAY-2", "Credit", "J14-REQ-2").Tables[0].Rows[0];
            // member_name and amount are not arguments of this call, yet the new row must carry
            // Asha and 500, values set earlier in this test.
            Assert.Equal(new object[] { newcomer, "Asha", (sbyte)1, 500m }, new[] { added["Fk_member_master_profile_id"], added["member_name"], added["is_paid"], added["amount"] });

            // Searching by J14-PAY-2 must find exactly the newcomer and not the first member,
            // whose payment id is J14-PAY-1.
            DataTable members = cls_marketplace.GetmemberIDs("J14-PAY-2").Tables[0];
            Assert.Equal(newcomer, (int)members.Rows[0]["pk_member_master_profile_id"]);
            Assert.Equal(1, members.Rows.Count);
        }

        [Fact]
        public void APaymentForAnUnknownProfileChangesNoRegistration()
        {
            int club = Db.Club(Db.Insert("district_master", "DistrictNumber", "J14"));
            int link = Db.Link(club, Db.ClubYear), member = Db.Member(club);
            int row = (int)cls_marketplace.AddUpdateMemberonlineonlineentry(link, member, "J14-PAY-3", "Credit", "J14-REQ-3").Tables[0].Rows[0]["pk_memberpayment_id"];

            // Profile id 9999 matches no member, so the call returns an empty table instead of
            // creating or altering a row.
            Assert.Equal(0, cls_marketplace.AddUpdateMemberonlineonlineentry(link, 9999, "J14-PAY-4", "Credit", "J14-REQ-4").Tables[0].Rows.Count);
            // The first registration still holds J14-PAY-3 and J14-REQ-3, not the ids of the
            // rejected call.
            Assert.Equal("J14-PAY-3 J14-REQ-3", Registration(row)["Instamojopayment_id"] + " " + Registration(row)["payment_request_id"]);
        }

        [Fact]
        public void ASettlementIsStoredThenUpdated()
        {
            // The call returns the settlement's primary key. Of the trailing numbers, only the
            // last one, 13, is checked, as fk_payment_id.
            int id = cls_marketplace.UpdateSettlementDetails(7, "J15-SET", "sub-1", 250.5m, "membership", true, "done", 11, 12, 13);
            Assert.True(id > 0);
            DataRow row = Db.Query("SELECT * FROM settlement WHERE pk_settlement_id = @p0", id).Rows[0];
            // A success flag of true is stored as sbyte 1, and SelectedYear is filled with the
            // current club year although no year is passed.
            Assert.Equal(new object[] { "sub-1", 250.5m, (sbyte)1, Db.ClubYear, 13 }, new[] { row["submerchant"], row["amount"], row["success"], row["SelectedYear"], row["fk_payment_id"] });

            // A second call with the same settlement id J15-SET returns the same key, so it
            // updates the row instead of inserting one; the amount moves from 250.5 to 300.
            Assert.Equal(id, cls_marketplace.UpdateSettlementDetails(7, "J15-SET", "sub-1", 300m, "membership", false, "again", 11, 12, 13));
            Assert.Equal(300m, Db.Scalar("SELECT amount FROM settlement WHERE settlement_id = 'J15-SET'"));
        }
    }
}
