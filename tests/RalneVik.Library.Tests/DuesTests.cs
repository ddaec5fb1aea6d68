/*
 * Exercises the Instamojo dues paths of cls_marketplace against the database, both for member dues
 * of a club and for district dues charged to a club. Each test instance inserts a fresh district,
 * club and member, a dues row with one fee row, and a district dues row with one club fee row. The
 * tests then check lookups, Instamojo request ids, payment details, paid flags and offline
 * payments by reading the rows back through Db.
 */
using System.Data;
using RalneVik.Library.ValvaVio_BO;
using Xunit;

namespace RalneVik.Library.Tests
{
    public class DuesTests
    {
        readonly int district, club, member, dues, fee, districtDues, clubFee;

        public DuesTests()
        {
            district = Db.Insert("district_master", "DistrictNumber", "J16");
            club = Db.Club(district);
            member = Db.Member(club);
            dues = Db.Dues(club);
            fee = Db.Fee(dues, member);
            districtDues = Db.Insert("districtdues", "fk_district_master_id", district, "purpose", "District dues", "purposelogo", "d.png", "SelectedYear", Db.ClubYear);
            clubFee = Db.Insert("districtdues_club_member_fees", "fk_DistrictDues_id", districtDues, "fk_group_master_id", club, "fk_DistrictDues_Club_member_id", member, "amount", 5000);
        }

        static DataRow ClubFeeRow(int id) => Db.Row("districtdues_club_member_fees", "Pk_DistrictDues_club_member_fees_id", id);

        [Fact]
        public void DuesLookups()
        {
            // Adds a second fee for the same member and a fee for another member. The member
            // lookup then returns that member's two rows, while the dues list returns all three.
            Db.Fee(dues, member, 2);
            Db.Fee(dues, Db.Member(club));
            Assert.Equal(2, cls_marketplace.getMembershipduesMemberDetails(member, dues).Tables[0].Rows.Count);
            // The V1 lookup's second row still carries the dues row's purpose.
            Assert.Equal("Dues", cls_marketplace.getMembershipduesMemberDetails_V1(member, dues).Tables[0].Rows[1]["purpose"]);

            DataSet list = cls_marketplace.GetMembershipDuesMemberlistAndDetails(dues);
            Assert.Equal(3, list.Tables[0].Rows.Count);
            DataRow head = list.Tables[1].Rows[0];
            Assert.Equal(new object[] { Db.Url + "Documents/Paymentlink/user/dues.png", "", Db.Url + "Documents/Paymentlink/user/bg.png" },
                new[] { head["purposelogo"], head["purposeeventimage"], head["Background_image"] });
            // With an empty logo, the V1 list gives the fixed placeholder
            // ~/images/No_ImagesGallery.png instead of a URL.
            Assert.Equal("~/images/No_ImagesGallery.png", cls_marketplace.GetMembershipDuesMemberlistAndDetails_V1(Db.Dues(club, "")).Tables[1].Rows[0]["purposelogo"]);

            Assert.Equal(5000m, cls_marketplace.getDistrictduesClubDetails(club, districtDues).Tables[0].Rows[0]["amount"]);
            DataSet clubs = cls_marketplace.GetDistrictDuesClublistAndDetails(districtDues);
            Assert.Equal(club, (int)clubs.Tables[0].Rows[0]["fk_group_master_id"]);
            // District dues images resolve under Documents/DistrictDues/DistrictDuesdocument/.
            Assert.Equal(Db.Url + "Documents/DistrictDues/DistrictDuesdocument/d.png", clubs.Tables[1].Rows[0]["purposelogo"]);
        }

        [Fact]
        public void DuesPaidThroughInstamojo()
        {
            // The request id is stored only when the fee row belongs to the given dues. A matching
            // pair returns the fee id, while a dues id 1000 higher returns 0.
            Assert.Equal(fee, cls_marketplace.UpdateMembershipDues_InstamojoPayment_RequestID_V1("J17-REQ", fee, dues));
            Assert.Equal(0, cls_marketplace.UpdateMembershipDues_InstamojoPayment_RequestID_V1("J17-REQ", fee, dues + 1000));
            Assert.Equal("J17-REQ", Db.FeeRow(fee)["payment_request_id"]);
            Assert.Equal(clubFee, cls_marketplace.UpdateDistrictDues_InstamojoPayment_RequestID("J17-DREQ", clubFee, districtDues));
            Assert.Equal("J17-DREQ", ClubFeeRow(clubFee)["payment_request_id"]);

            // Only the fee, dues, member, pid, amount and fee-type fields are set, and the request
            // row is then found by pid.
            cls_marketplace.Update_MembershipDues_PaymentDetails(new cls_Instamojo { Pk_membership_member_fees_id = fee, Fk_membershipdues_id = dues, TFk_member_master_profile_id = member, pid = "J17-REQ", pamount = 1200, Feestypeflag = 1 });
            DataRow request = Db.Query("SELECT * FROM instamojo_payment_request WHERE pid = 'J17-REQ'").Rows[0];
            Assert.Equal(new object[] { fee, member, 1200m }, new[] { request["Pk_membership_member_fees_id"], request["fk_member_master_profile_id"], request["pamount"] });

            // Writes the transaction id into pid and keeps the redirect URL on the fee row.
            cls_marketplace.Update_MembershipDues_PaymentDetails_V1(fee, dues, member, "J17-TX", "http://127.0.0.1/back", "http://127.0.0.1/hook");
            Assert.Equal("J17-TX http://127.0.0.1/back", Db.FeeRow(fee)["pid"] + " " + Db.FeeRow(fee)["redirect_url"]);
            cls_marketplace.Update_DistrictDues_PaymentDetails(clubFee, districtDues, member, "J17-DTX", "", "");
            Assert.Equal("J17-DTX", ClubFeeRow(clubFee)["pid"]);

            // Status Credit sets is_paid to 1 and stores the Instamojo payment id; Failed sets
            // is_paid back to 0. This holds for member fees through the V1 call and for district
            // club fees alike.
            cls_marketplace.UpdateMembershipduespaidflag(dues, fee, member, 1, "J17-PAY", "Credit", "J17-REQ");
            Assert.Equal("J17-PAY 1", Db.FeeRow(fee)["Instamojopayment_id"] + " " + Db.FeeRow(fee)["is_paid"]);
            cls_marketplace.UpdateMembershipduespaidflag_V1(dues, fee, member, 1, "J17-PAY", "Failed", "J17-REQ");
            Assert.Equal("Failed 0", Db.FeeRow(fee)["payment_status"] + " " + Db.FeeRow(fee)["is_paid"]);
            cls_marketplace.UpdateDistrictduespaidflag(districtDues, clubFee, member, 1, "J17-DPAY", "Credit", "J17-DREQ");
            Assert.Equal((sbyte)1, ClubFeeRow(clubFee)["is_paid"]);
            cls_marketplace.UpdateDistrictduespaidflag(districtDues, clubFee, member, 1, "J17-DPAY", "Failed", "J17-DREQ");
            Assert.Equal((sbyte)0, ClubFeeRow(clubFee)["is_paid"]);
        }

        [Fact]
        public void DuesPaidOffline()
        {
            // An offline payment stores the bank name, cheque number and date as given and sets
            // is_paid to 1, with no gateway involved.
            cls_marketplace.Update_MembershipDues_PaymentDetails_foroffline_V1(fee, dues, member, "J18-TX", 1, 2, "State Bank", "000123", "", "Treasurer", "", "2026-01-15", "cheque");
            DataRow row = Db.FeeRow(fee);
            Assert.Equal(new object[] { "State Bank", "000123", "2026-01-15", (sbyte)1 }, new[] { row["bankname"], row["chequnumber"], row["paymentdate"], row["is_paid"] });

            // The district variant does the same on the club fee row.
            cls_marketplace.Update_DistrictDues_PaymentDetails_foroffline(clubFee, districtDues, member, "J18-DTX", 1, 2, "State Bank", "000124", "", "Treasurer", "", "2026-01-16", "");
            Assert.Equal("000124 1", ClubFeeRow(clubFee)["chequnumber"] + " " + ClubFeeRow(clubFee)["is_paid"]);
        }
    }
}
