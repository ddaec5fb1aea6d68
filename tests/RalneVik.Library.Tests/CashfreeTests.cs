using System;
using System.Data;
using System.Linq;
using CashfreeStub;
using MySql.Data.MySqlClient;
using RalneVik.Library.Cashfree_BO;
using Xunit;

namespace RalneVik.Library.Tests
{
    public class CashfreeTests
    {
        const string Gateway = "http://127.0.0.1:8766/pg/";
        /// <summary>
        /// Static fields start each server once per test run; if port 8766 or 8767 is already in
        /// use, HttpListener.Start throws and the type fails to initialise.
        /// </summary>
        static readonly CashfreeServer Server = Started(Gateway, "test-secret");
        // A gateway whose secret is not the one in App.config.
        static readonly CashfreeServer OtherSecret = Started("http://127.0.0.1:8767/pg/", "other-secret");
        readonly int district, club, member, dues, fee;

        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own district, club,
        /// member, dues and fee ids.
        /// </summary>
        public CashfreeTests()
        {
            Assert.NotNull(Server);
            Assert.NotNull(OtherSecret);
            district = Db.Insert("district_master", "DistrictNumber", "CF");
            club = Db.Club(district);
            member = Db.Member(club);
            dues = Db.Dues(club);
            fee = Db.Fee(dues, member);
        }

        static CashfreeServer Started(string prefix, string secret)
        {
            var server = new CashfreeServer(prefix, "test-client", secret);
            server.Start();
            return server;
        }

        /// <summary>
        /// Two split rows: a fixed Amount of 200 for club-vendor and a percentage of 10 for
        /// district-vendor, with empty strings in the unused cell. The tests name the id column
        /// vendor_id for dues orders and vendor for event orders.
        /// </summary>
        static DataTable Vendors(string idColumn)
        {
            var vendors = new DataTable();
            vendors.Columns.Add(idColumn);
            vendors.Columns.Add("Amount");
            vendors.Columns.Add("percentage");
            vendors.Rows.Add("club-vendor", "200", "");
            vendors.Rows.Add("district-vendor", "", "10");
            return vendors;
        }


        [Fact]
        public void CashfreeDuesLookups()
        {
            // A second fee row of type 2 for the same member and dues, so the member lookup has to
            // return both rows.
            Db.Fee(dues, member, 2);
            Assert.Equal(2, cls_membershipdues.getMembershipduesMemberDetails(member, dues).Tables[0].Rows.Count);
            DataRow head = cls_membershipdues.GetMembershipDuesMemberlistAndDetails(dues).Tables[1].Rows[0];
            // Image names come back as full URLs under Db.Url plus Documents/Paymentlink/user/,
            // while the empty purposeeventimage stays empty.
            Assert.Equal(new object[] { Db.Url + "Documents/Paymentlink/user/dues.png", "", Db.Url + "Documents/Paymentlink/user/bg.png" },
                new[] { head["purposelogo"], head["purposeeventimage"], head["Background_image"] });
        }

        [Fact]
        public void ADuesOrderIsCreatedStoredAndPaid()
        {
            // The order id J20-<fee> comes from the fresh fee id, so it does not collide with
            // orders already held by the shared static server.
            cls_membershipdues.Root root = cls_membershipdues.Create_order(Gateway, "orders", member.ToString(), "9000000001", "asha@example.org", "Asha", 1200.5m, "J20-" + fee, Vendors("vendor_id"), "http://127.0.0.1/back", "http://127.0.0.1/hook");
            cls_membershipdues.Order order = root.Order;
            Assert.Null(root.ApplicationError);
            Assert.Equal(new object[] { 1200.5, "J20-" + fee, member.ToString(), "ACTIVE" }, new object[] { order.order_amount, order.order_id, order.customer_details.customer_id, order.order_status });
            Assert.Equal(new[] { "club-vendor", "district-vendor" }, order.order_splits.Select(s => s.vendor_id));
            // The empty Amount cell of district-vendor gives a null split amount, so only
            // club-vendor carries 200, while district-vendor keeps its 10 percent.
            Assert.Equal(new decimal?[] { 200m, null }, order.order_splits.Select(s => s.amount == null ? (decimal?)null : Convert.ToDecimal(s.amount)));
            Assert.Equal(10m, Convert.ToDecimal(order.order_splits[1].percentage));

            // Storing the order returns the updated row in Tables[0] and writes cf_order_id onto
            // the fee row as text.
            DataRow stored = cls_membershipdues.Update_MembershipDues_PaymentDetails(order, fee, 1, dues, member).Tables[0].Rows[0];
            Assert.Equal(order.payment_session_id, stored["payment_session_id"]);
            Assert.Equal(order.cf_order_id.ToString(), Db.FeeRow(fee)["cf_order_id"]);

            cls_membershipdues.UpdateMembershipduespaidflag(dues, fee, member, 1, order.cf_order_id.ToString(), "PAID", order.order_id);
            Assert.Equal("PAID 1", Db.FeeRow(fee)["payment_status"] + " " + Db.FeeRow(fee)["is_paid"]);

            cls_membershipdues.Root refused = cls_membershipdues.Create_order("http://127.0.0.1:8767/pg/", "orders", member.ToString(), "9000000001", "", "Asha", 1200m, "J20-refused", Vendors("vendor_id"), "", "");
            Assert.Null(refused.Order);
            Assert.Equal("authentication Failed", refused.ApplicationError.message);
            Assert.Throws<NullReferenceException>(() => cls_membershipdues.Update_MembershipDues_PaymentDetails(refused.Order, fee, 1, dues, member));
            // Nothing answers on port 1.
            Assert.Null(cls_membershipdues.Create_order("http://127.0.0.1:1/pg/", "orders", member.ToString(), "9000000001", "", "Asha", 1200m, "J20-unanswered", Vendors("vendor_id"), "", ""));
        }

        [Fact]
        public void CashfreeDuesPaidOffline()
        {
            // An offline payment records the bank transaction id and sets is_paid to 1 without any
            // gateway call.
            cls_membershipdues.Update_MembershipDues_PaymentDetails_foroffline_V2(fee, dues, member, "J21-TX", 1, 3, "", "", "", "Treasurer", "NEFT-21", "2026-02-01", "");
            Assert.Equal("NEFT-21 1", Db.FeeRow(fee)["BankTransactionID"] + " " + Db.FeeRow(fee)["is_paid"]);
            // A 501-character last argument makes MySQL refuse the update, while an empty one
            // passes.
            Assert.Throws<MySqlException>(() => cls_membershipdues.Update_MembershipDues_PaymentDetails_foroffline_V2(fee, dues, member, "J21-TX", 1, 3, "", "", "", "Treasurer", "NEFT-21", "2026-02-01", new string('r', 501)));
        }

        [Fact]
        public void RegisterOnACashfreeEventLinkAndReadItsLists()
        {
            // An event link (is_event 1) for Db.ClubYear, the club year the library computes.
            int link = Db.Link(club, Db.ClubYear, "logo.png", 1);
            // The returned row holds the new registration, with registration type 3 taken from the
            // last argument.
            DataRow row = cls_event_v2.AddupdateEventPaymentlinkMemberdetails(0, link, member, "Asha", 91, "9000000001", "asha@example.org", 2, 1, "Ravi", 91, "9000000002", "ravi@example.org", "M", "", "CF", "Club", 500m, "", "", 4, "T-22", 3).Tables[0].Rows[0];
            Assert.Equal(3, row["fk_registration_type_id"]);

            Assert.Equal(row["pk_memberpayment_id"], cls_event_v2.getEventpaymentlinkDetails(member, link).Tables[0].Rows[0]["pk_memberpayment_id"]);
            DataRow head = cls_event_v2.EventpaymentlinkDistrictlist(link).Tables[2].Rows[0];
            // Event-link images resolve under Documents/EventPaymentlink_V2/ rather than the dues
            // folder, and the empty Background_image stays empty.
            Assert.Equal(new object[] { Db.Url + "Documents/EventPaymentlink_V2/logo.png", "" }, new[] { head["purposelogo"], head["Background_image"] });
            Assert.Equal(1, cls_event_v2.EventpaymentlinkBindClublist_new(link, district).Tables[0].Rows.Count);
            Assert.Equal(1, cls_event_v2.getEventpaymentlink_memberlist(link, club).Tables[0].Rows.Count);
        }

        [Fact]
        public void AnEventOrderEscapesTheNameAndIsStoredAndPaid()
        {
            int row = Db.Registration(Db.Link(club, Db.ClubYear, "logo.png", 1), member);
            string name = "Asha \"Ash\" D\\Souza";
            cls_event_v2.Order order = cls_event_v2.Create_order(Gateway, "orders", member.ToString(), "9000000001", "asha@example.org", name, 500m, "J23-" + row, Vendors("vendor"), "http://127.0.0.1/back", "").Order;
            Assert.Equal(name, order.customer_details.customer_name);
            Assert.Equal(2, order.order_splits.Count);
            cls_event_v2.Root refused = cls_event_v2.Create_order("http://127.0.0.1:8767/pg/", "orders", member.ToString(), "9000000001", "", name, 500m, "J23-refused", Vendors("vendor"), "", "");
            // As with dues, storing the null Order of a refused event order throws.
            Assert.Throws<NullReferenceException>(() => cls_event_v2.Update_EventPaymentlink_PaymentDetails(refused.Order, row));
            Assert.Null(cls_event_v2.Create_order("http://127.0.0.1:1/pg/", "orders", member.ToString(), "9000000001", "", name, 500m, "J23-unanswered", Vendors("vendor"), "", ""));

            cls_event_v2.Update_EventPaymentlink_PaymentDetails(order, row);
            cls_event_v2.UpdateMembershipduespaidflag(row, order.cf_order_id.ToString(), "PAID", order.order_id);
            // Type 2 looks up the event registration by payment_session_id. MySQL returns is_paid
            // as an sbyte.
            DataRow paid = cls_payment.GetMaster_Data(2, order.payment_session_id).Tables[0].Rows[0];
            Assert.Equal(new object[] { row, order.cf_order_id.ToString(), (sbyte)1 }, new[] { paid["pk_memberpayment_id"], paid["cf_order_id"], paid["is_paid"] });
        }

        [Fact]
        public void MasterDataFindsTheFeeOfAStoredOrder()
        {
            // Storing needs no gateway: a hand-built Order is written to the fee row and then
            // found by its session id.
            var order = new cls_membershipdues.Order { cf_order_id = 24, order_id = "J24-" + fee, payment_session_id = "session_J24_" + fee, order_amount = 1200, created_at = DateTime.Now, order_expiry_time = DateTime.Now.AddDays(30) };
            cls_membershipdues.Update_MembershipDues_PaymentDetails(order, fee, 1, dues, member);

            DataTable found = cls_payment.GetMaster_Data(1, order.payment_session_id).Tables[0];
            Assert.Equal(fee, (int)found.Rows.Cast<DataRow>().Single()["Pk_membership_member_fees_id"]);
            // An unknown session id gives an empty table, not an error.
            Assert.Equal(0, cls_payment.GetMaster_Data(1, "session_unknown").Tables[0].Rows.Count);
        }

        [Fact]
        public void MasterDataGivesTheIdsOfTheOrderThatHoldsTheSession()
        {
            // Two orders are stored on the same fee row in turn. Looking up the first session
            // still returns the first order's cf_order_id and order_id, so a later order does not
            // overwrite the ids an earlier session is found with.
            var first = new cls_membershipdues.Order { cf_order_id = 241, order_id = "J24-1-" + fee, payment_session_id = "session_J24_1_" + fee };
            cls_membershipdues.Update_MembershipDues_PaymentDetails(first, fee, 1, dues, member);
            cls_membershipdues.Update_MembershipDues_PaymentDetails(new cls_membershipdues.Order { cf_order_id = 242, order_id = "J24-2-" + fee, payment_session_id = "session_J24_2_" + fee }, fee, 1, dues, member);
            DataRow found = cls_payment.GetMaster_Data(1, first.payment_session_id).Tables[0].Rows[0];
            Assert.Equal(new object[] { fee, "241", first.order_id }, new[] { found["Pk_membership_member_fees_id"], found["cf_order_id"], found["order_id"] });

            // The same holds for event registrations through type 2.
            int row = Db.Registration(Db.Link(club, Db.ClubYear, "logo.png", 1), member);
            var eventOrder = new cls_event_v2.Order { cf_order_id = 243, order_id = "J24-3-" + row, payment_session_id = "session_J24_3_" + row };
            cls_event_v2.Update_EventPaymentlink_PaymentDetails(eventOrder, row);
            cls_event_v2.Update_EventPaymentlink_PaymentDetails(new cls_event_v2.Order { cf_order_id = 244, order_id = "J24-4-" + row, payment_session_id = "session_J24_4_" + row }, row);
            DataRow registration = cls_payment.GetMaster_Data(2, eventOrder.payment_session_id).Tables[0].Rows[0];
            Assert.Equal(new object[] { row, "243", eventOrder.order_id }, new[] { registration["pk_memberpayment_id"], registration["cf_order_id"], registration["order_id"] });
        }
    }
}
