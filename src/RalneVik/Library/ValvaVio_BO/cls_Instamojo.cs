/*
 * Holds one Instamojo payment request as plain settable properties with no logic. As the tests
 * show, cls_marketplace.Update_MembershipDues_PaymentDetails takes an instance and stores its fee
 * row id, member id and pamount in instamojo_payment_request, where the row is found again by pid.
 */
namespace RalneVik.Library.ValvaVio_BO
{
    /// <summary>
    /// An Instamojo payment request as cls_marketplace stores it, keyed to a member payment row
    /// or to a membership fee row.
    /// </summary>
    public class cls_Instamojo
    {
        #region Members
        public int Tpk_memberpayment_id { get; set; }
        public int TFk_payment_id { get; set; }
        public int TFk_member_master_profile_id { get; set; }
        /// <summary>
        /// On the membership-fee path the tests set only this field, Fk_membershipdues_id,
        /// TFk_member_master_profile_id, pid, pamount and Feestypeflag, and leave the rest at their
        /// defaults.
        /// </summary>
        public int Pk_membership_member_fees_id { get; set; }
        public int Fk_membershipdues_id { get; set; }
        public int Feestypeflag { get; set; }
        public string pid { get; set; }
        public string puser { get; set; }
        public string pphone { get; set; }
        public string pemail { get; set; }
        public string pbuyer_name { get; set; }
        public decimal pamount { get; set; }
        public string ppurpose { get; set; }
        public string pstatus { get; set; }
        public bool psend_sms { get; set; }
        public bool psend_email { get; set; }
        public string psms_status { get; set; }
        public string pemail_status { get; set; }
        public string pshorturl { get; set; }
        public string plongurl { get; set; }
        public string predirect_url { get; set; }
        public string pwebhook { get; set; }
        public string pscheduled_at { get; set; }
        public string pexpires_at { get; set; }
        public bool pallow_repeated_payments { get; set; }
        public bool pmark_fulfilled { get; set; }
        public string presource_uri { get; set; }
        #endregion Members
    }
}
