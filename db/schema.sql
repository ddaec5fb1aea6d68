-- Tables and stored procedures behind RalneVik.Library, for MariaDB (see README).
-- Load into an empty database: mariadb ralnevik < db/schema.sql

CREATE TABLE district_master (
  pk_district_master_id INT AUTO_INCREMENT PRIMARY KEY,
  DistrictNumber VARCHAR(50),
  district_name VARCHAR(200)
);

-- Site content (cls_Master)
CREATE TABLE weblink (
  pk_weblink_ID INT AUTO_INCREMENT PRIMARY KEY,
  title VARCHAR(200),
  url VARCHAR(500)
);
CREATE TABLE weblinkchild1 (
  pk_weblinkchild1_ID INT AUTO_INCREMENT PRIMARY KEY,
  Fk_weblink_ID INT,
  title VARCHAR(200),
  url VARCHAR(500)
);
CREATE TABLE weblinkchild2 (
  pk_weblinkchild2_ID INT AUTO_INCREMENT PRIMARY KEY,
  Fk_weblinkchild1_ID INT,
  title VARCHAR(200),
  url VARCHAR(500)
);
CREATE TABLE event_master (
  pk_event_id INT AUTO_INCREMENT PRIMARY KEY,
  fk_group_master_id INT,
  Fk_MainID INT DEFAULT 0,
  Fk_ZoneID INT DEFAULT 0,
  Fk_chapterID INT DEFAULT 0,
  Fk_ladieswingID INT DEFAULT 0,
  Fk_youthwingID INT DEFAULT 0,
  fk_projectID INT DEFAULT 0,
  event_title VARCHAR(200),
  event_date DATE,
  event_img VARCHAR(200)
);
CREATE TABLE gallery (
  pk_gallery_id INT AUTO_INCREMENT PRIMARY KEY,
  group_id INT,
  Fk_MainID INT DEFAULT 0,
  Fk_ZoneID INT DEFAULT 0,
  Fk_chapterID INT DEFAULT 0,
  Fk_ladieswingID INT DEFAULT 0,
  Fk_youthwingID INT DEFAULT 0,
  fk_projectID INT DEFAULT 0,
  album_title VARCHAR(200),
  activity_date DATE,
  FinanceYear VARCHAR(9),
  album_image VARCHAR(200),
  Mediaphoto VARCHAR(200)
);
CREATE TABLE gallery_photo (
  pk_gallery_photo_id INT AUTO_INCREMENT PRIMARY KEY,
  fk_gallery_id INT,
  fk_group_master_id INT,
  image_name VARCHAR(200)
);

DELIMITER $$

CREATE PROCEDURE RI_GetWeblinkChildlist1(IN p_Fk_weblink_ID INT)
BEGIN
  SELECT * FROM weblinkchild1 WHERE Fk_weblink_ID = p_Fk_weblink_ID ORDER BY pk_weblinkchild1_ID;
END$$

CREATE PROCEDURE RI_GetWeblinkChildlist2(IN p_Fk_weblinkchild1_ID INT)
BEGIN
  SELECT * FROM weblinkchild2 WHERE Fk_weblinkchild1_ID = p_Fk_weblinkchild1_ID ORDER BY pk_weblinkchild2_ID;
END$$

CREATE PROCEDURE Apex_WeblinkGetUpcomingEventlist(IN P_Fk_MainID INT, IN P_Fk_ZoneID INT, IN P_Fk_chapterID INT,
  IN P_Fk_ladieswingID INT, IN P_Fk_youthwingID INT, IN P_MonthNumber INT, IN P_txtSearch VARCHAR(200), IN P_fk_projectID INT)
BEGIN
  SELECT * FROM event_master
  WHERE event_date >= CURDATE()
    AND (P_Fk_MainID = 0 OR Fk_MainID = P_Fk_MainID)
    AND (P_Fk_ZoneID = 0 OR Fk_ZoneID = P_Fk_ZoneID)
    AND (P_Fk_chapterID = 0 OR Fk_chapterID = P_Fk_chapterID)
    AND (P_Fk_ladieswingID = 0 OR Fk_ladieswingID = P_Fk_ladieswingID)
    AND (P_Fk_youthwingID = 0 OR Fk_youthwingID = P_Fk_youthwingID)
    AND (P_MonthNumber = 0 OR MONTH(event_date) = P_MonthNumber)
    AND (IFNULL(P_txtSearch, '') = '' OR event_title LIKE CONCAT('%', P_txtSearch, '%'))
    AND (P_fk_projectID = 0 OR fk_projectID = P_fk_projectID)
  ORDER BY event_date;
END$$

CREATE PROCEDURE Apex_upcomingActivityDetails(IN P_Fk_ActivityID INT, IN P_grpid INT)
BEGIN
  SELECT * FROM event_master
  WHERE pk_event_id = P_Fk_ActivityID AND (P_grpid = 0 OR fk_group_master_id = P_grpid);
END$$

CREATE PROCEDURE Apex_getyearlistnew(IN p_SelectedYear VARCHAR(9))
BEGIN
  SELECT FinanceYear, FinanceYear = p_SelectedYear AS is_selected
  FROM (SELECT FinanceYear FROM gallery WHERE FinanceYear <> '' UNION SELECT p_SelectedYear) y
  ORDER BY FinanceYear DESC;
END$$

CREATE PROCEDURE Apex_weblinkGetCompletedactivitylist_new(IN P_Fk_MainID INT, IN P_Fk_ZoneID INT, IN P_Fk_chapterID INT,
  IN P_Fk_LadieswingID INT, IN P_Fk_YouthwingID INT, IN P_MonthNumber INT, IN P_txtSearch VARCHAR(200),
  IN P_yearfilter VARCHAR(9), IN P_fk_projectID INT)
BEGIN
  SELECT * FROM gallery
  WHERE activity_date <= CURDATE()
    AND (P_Fk_MainID = 0 OR Fk_MainID = P_Fk_MainID)
    AND (P_Fk_ZoneID = 0 OR Fk_ZoneID = P_Fk_ZoneID)
    AND (P_Fk_chapterID = 0 OR Fk_chapterID = P_Fk_chapterID)
    AND (P_Fk_LadieswingID = 0 OR Fk_ladieswingID = P_Fk_LadieswingID)
    AND (P_Fk_YouthwingID = 0 OR Fk_youthwingID = P_Fk_YouthwingID)
    AND (P_MonthNumber = 0 OR MONTH(activity_date) = P_MonthNumber)
    AND (IFNULL(P_txtSearch, '') = '' OR album_title LIKE CONCAT('%', P_txtSearch, '%'))
    AND (IFNULL(P_yearfilter, '') = '' OR FinanceYear = P_yearfilter)
    AND (P_fk_projectID = 0 OR fk_projectID = P_fk_projectID)
  ORDER BY activity_date DESC;
END$$

CREATE PROCEDURE Apex_GetActivityDetail(IN ProjectId INT, IN p_FinanceYear VARCHAR(9), IN p_grpID INT)
BEGIN
  SELECT g.*, g.group_id AS pk_group_master_id FROM gallery g
  WHERE g.pk_gallery_id = ProjectId
    AND (IFNULL(p_FinanceYear, '') = '' OR g.FinanceYear = p_FinanceYear)
    AND (p_grpID = 0 OR g.group_id = p_grpID);
  SELECT p.* FROM gallery_photo p JOIN gallery g ON g.pk_gallery_id = p.fk_gallery_id
  WHERE p.fk_gallery_id = ProjectId
    AND (IFNULL(p_FinanceYear, '') = '' OR g.FinanceYear = p_FinanceYear)
    AND (p_grpID = 0 OR g.group_id = p_grpID)
  ORDER BY p.pk_gallery_photo_id;
END$$

DELIMITER ;

-- Clubs, members and payment links (cls_marketplace, cls_event_v2)
CREATE TABLE group_master (
  pk_group_master_id INT AUTO_INCREMENT PRIMARY KEY,
  group_name VARCHAR(200),
  club_image VARCHAR(200),
  fk_district_master_id INT
);
CREATE TABLE member_master_profile (
  pk_member_master_profile_id INT AUTO_INCREMENT PRIMARY KEY,
  fk_group_master_id INT,
  member_name VARCHAR(200),
  fk_countrycode_id INT DEFAULT 0,
  MobileNumber VARCHAR(20),
  EmailID VARCHAR(200),
  fk_designation_id INT DEFAULT 0
);
CREATE TABLE paymentlink (
  pk_payment_id INT AUTO_INCREMENT PRIMARY KEY,
  fk_groupmaster_id INT,
  Fk_userID INT,
  purpose VARCHAR(200),
  amount DECIMAL(12,2),
  purposelogo VARCHAR(200),
  purposeeventimage VARCHAR(200),
  Background_image VARCHAR(200),
  SelectedYear VARCHAR(9),
  is_event TINYINT DEFAULT 0
);
CREATE TABLE memberpayment (
  pk_memberpayment_id INT AUTO_INCREMENT PRIMARY KEY,
  fk_payment_id INT,
  Fk_member_master_profile_id INT,
  member_name VARCHAR(200),
  fk_countrycode_id INT,
  MobileNumber VARCHAR(20),
  EmailID VARCHAR(200),
  fk_tshirtsize_id INT,
  Fk_foodTypeId INT,
  foodtype VARCHAR(50),
  partnername VARCHAR(200),
  countryid INT,
  partnermobilenumber VARCHAR(20),
  partneremailid VARCHAR(200),
  partnergender VARCHAR(20),
  remark VARCHAR(500),
  DistrictNumber VARCHAR(50),
  Clubname VARCHAR(200),
  amount DECIMAL(12,2),
  remark1 VARCHAR(500),
  remark2 VARCHAR(500),
  fk_designation_id INT,
  transaction_id VARCHAR(100),
  fk_registration_type_id INT,
  Instamojopayment_id VARCHAR(100),
  payment_request_id VARCHAR(100),
  payment_status VARCHAR(50),
  is_paid TINYINT DEFAULT 0,
  redirect_url VARCHAR(500),
  webhook_url VARCHAR(500),
  Paymentgatewaytype INT,
  cf_order_id VARCHAR(50),
  order_id VARCHAR(100)
);
CREATE TABLE paymentlink_segregation (
  pk_segregation_id INT AUTO_INCREMENT PRIMARY KEY,
  fk_payment_id INT,
  head_name VARCHAR(200),
  amount DECIMAL(12,2)
);
CREATE TABLE whatsapp_email_balance (
  fk_groupmaster_id INT PRIMARY KEY,
  whatsapp_balance INT,
  email_balance INT
);

-- A registration with its link's columns and its member's club.
CREATE VIEW memberpayment_detail AS
  SELECT mp.*, l.purpose, l.amount AS link_amount, l.purposelogo, l.purposeeventimage, l.Background_image,
    l.Fk_userID, l.SelectedYear, l.is_event, l.fk_groupmaster_id, mm.fk_group_master_id AS member_club_id,
    g.group_name, g.club_image
  FROM memberpayment mp
  JOIN paymentlink l ON l.pk_payment_id = mp.fk_payment_id
  LEFT JOIN member_master_profile mm ON mm.pk_member_master_profile_id = mp.Fk_member_master_profile_id
  LEFT JOIN group_master g ON g.pk_group_master_id = mm.fk_group_master_id;

DELIMITER $$

-- Paid registrations on a link of the members of one club.
CREATE FUNCTION link_paid_count(p_payment_id INT, p_club_id INT) RETURNS INT READS SQL DATA
BEGIN
  RETURN (SELECT COUNT(*) FROM memberpayment_detail
          WHERE fk_payment_id = p_payment_id AND member_club_id = p_club_id AND is_paid = 1);
END$$

CREATE PROCEDURE Web_Instamojo_getalllink(IN p_fk_groupmaster_id INT, IN p_SelectedYear VARCHAR(9))
BEGIN
  SELECT l.*, g.group_name, g.club_image FROM paymentlink l
  JOIN group_master g ON g.pk_group_master_id = l.fk_groupmaster_id
  WHERE l.fk_groupmaster_id = p_fk_groupmaster_id AND l.SelectedYear = p_SelectedYear
  ORDER BY l.pk_payment_id;
END$$

CREATE PROCEDURE Web_Instamojo_getallmembersagainstlink(IN p_Fk_paymentID INT, IN p_fk_group_id INT, IN p_Filter_Fk_club_id INT)
BEGIN
  SELECT * FROM memberpayment_detail
  WHERE fk_payment_id = p_Fk_paymentID
    AND (p_fk_group_id = 0 OR fk_groupmaster_id = p_fk_group_id)
    AND (p_Filter_Fk_club_id = 0 OR member_club_id = p_Filter_Fk_club_id)
  ORDER BY pk_memberpayment_id;
END$$

CREATE PROCEDURE Web_Instamojo_getallmembersagainstlink_new(IN p_Fk_paymentID INT, IN p_Filter_Fk_club_id INT)
BEGIN
  CALL Web_Instamojo_getallmembersagainstlink(p_Fk_paymentID, 0, p_Filter_Fk_club_id);
END$$

CREATE PROCEDURE Web_Instamojo_BindDistrictlist(IN p_Fk_paymentID INT)
BEGIN
  SELECT d.*, (SELECT SUM(link_paid_count(p_Fk_paymentID, g.pk_group_master_id)) FROM group_master g
               WHERE g.fk_district_master_id = d.pk_district_master_id) AS paid_count
  FROM district_master d ORDER BY d.DistrictNumber;
  SELECT g.*, link_paid_count(p_Fk_paymentID, g.pk_group_master_id) AS paid_count
  FROM group_master g ORDER BY g.group_name;
  SELECT * FROM paymentlink WHERE pk_payment_id = p_Fk_paymentID;
END$$

CREATE PROCEDURE Web_Instamojo_getBindClublist_new(IN p_Fk_paymentID INT, IN p_fk_district_master_id INT)
BEGIN
  SELECT g.*, link_paid_count(p_Fk_paymentID, g.pk_group_master_id) AS paid_count
  FROM group_master g WHERE g.fk_district_master_id = p_fk_district_master_id ORDER BY g.group_name;
END$$

CREATE PROCEDURE Web_Instamojo_getBindClublist(IN p_Fk_paymentID INT, IN p_fk_group_id INT)
BEGIN
  DECLARE v_district INT;
  SELECT fk_district_master_id INTO v_district FROM group_master WHERE pk_group_master_id = p_fk_group_id;
  CALL Web_Instamojo_getBindClublist_new(p_Fk_paymentID, v_district);
  SELECT l.*, g.group_name, g.club_image FROM paymentlink l
  LEFT JOIN group_master g ON g.pk_group_master_id = l.fk_groupmaster_id
  WHERE l.pk_payment_id = p_Fk_paymentID;
END$$

CREATE PROCEDURE Web_Instamojo_getlinkDetails(IN p_pk_memberpayment_id INT)
BEGIN
  SELECT * FROM memberpayment_detail WHERE pk_memberpayment_id = p_pk_memberpayment_id;
END$$

CREATE PROCEDURE Web_Instamojo_getlinkDetails_new(IN p_Fk_member_master_profile_id INT, IN p_fk_payment_id INT)
BEGIN
  SELECT * FROM memberpayment_detail
  WHERE Fk_member_master_profile_id = p_Fk_member_master_profile_id AND fk_payment_id = p_fk_payment_id
  ORDER BY pk_memberpayment_id;
END$$

CREATE PROCEDURE Web_Instamojo_GetSegregationListofpaymentlink(IN p_fk_payment_id INT, IN p_profile_id INT)
BEGIN
  SELECT s.*, IFNULL((SELECT MAX(is_paid) FROM memberpayment
                      WHERE fk_payment_id = s.fk_payment_id AND Fk_member_master_profile_id = p_profile_id), 0) AS is_paid
  FROM paymentlink_segregation s WHERE s.fk_payment_id = p_fk_payment_id ORDER BY s.pk_segregation_id;
END$$

CREATE PROCEDURE Web_Instamojo_UpdatememberDetails(INOUT p_pk_memberpayment_out_id DECIMAL(18,0), IN p_pk_memberpayment_id INT,
  IN p_fk_tshirtsize_id INT, IN p_foodtype VARCHAR(50), IN p_partnername VARCHAR(200), IN p_countryid INT,
  IN p_partnermobilenumber VARCHAR(20), IN p_partneremailid VARCHAR(200), IN p_partnergender VARCHAR(20), IN p_remark VARCHAR(500))
BEGIN
  UPDATE memberpayment SET fk_tshirtsize_id = p_fk_tshirtsize_id, foodtype = p_foodtype, partnername = p_partnername,
    countryid = p_countryid, partnermobilenumber = p_partnermobilenumber, partneremailid = p_partneremailid,
    partnergender = p_partnergender, remark = p_remark
  WHERE pk_memberpayment_id = p_pk_memberpayment_id;
  SELECT IFNULL(MAX(pk_memberpayment_id), 0) INTO p_pk_memberpayment_out_id
  FROM memberpayment WHERE pk_memberpayment_id = p_pk_memberpayment_id;
END$$

-- Inserts the registration when p_pk_memberpayment_id is 0, else updates it; returns the row.
-- The callers with fewer fields pass NULL for the rest, which an update leaves as they are.
CREATE PROCEDURE web_cashfree_event_AddupdateEventPaymentlinkMemberdetails(IN p_pk_memberpayment_id INT,
  IN p_fk_paymentlink_id INT, IN p_Fk_member_master_profile_id INT, IN p_member_name VARCHAR(200),
  IN p_fk_countrycode_id INT, IN p_MobileNumber VARCHAR(20), IN p_EmailID VARCHAR(200), IN p_fk_tshirtsize_id INT,
  IN p_Fk_foodTypeId INT, IN p_partnername VARCHAR(200), IN p_countryid INT, IN p_partnermobilenumber VARCHAR(20),
  IN p_partneremailid VARCHAR(200), IN p_partnergender VARCHAR(20), IN p_remark VARCHAR(500),
  IN p_DistrictNumber VARCHAR(50), IN p_Clubname VARCHAR(200), IN p_amount DECIMAL(12,2), IN p_remark1 VARCHAR(500),
  IN p_remark2 VARCHAR(500), IN p_fk_designation_id INT, IN p_transaction_id VARCHAR(100), IN p_fk_registration_type_id INT)
BEGIN
  IF p_pk_memberpayment_id = 0 THEN
    INSERT INTO memberpayment (fk_payment_id, Fk_member_master_profile_id, member_name, fk_countrycode_id, MobileNumber,
      EmailID, fk_tshirtsize_id, Fk_foodTypeId, partnername, countryid, partnermobilenumber, partneremailid,
      partnergender, remark, DistrictNumber, Clubname, amount, remark1, remark2, fk_designation_id, transaction_id,
      fk_registration_type_id)
    VALUES (p_fk_paymentlink_id, p_Fk_member_master_profile_id, p_member_name, p_fk_countrycode_id, p_MobileNumber,
      p_EmailID, p_fk_tshirtsize_id, p_Fk_foodTypeId, p_partnername, p_countryid, p_partnermobilenumber,
      p_partneremailid, p_partnergender, p_remark, p_DistrictNumber, p_Clubname, p_amount, p_remark1, p_remark2,
      p_fk_designation_id, p_transaction_id, p_fk_registration_type_id);
    SET p_pk_memberpayment_id = LAST_INSERT_ID();
  ELSE
    UPDATE memberpayment SET fk_payment_id = p_fk_paymentlink_id, Fk_member_master_profile_id = p_Fk_member_master_profile_id,
      member_name = p_member_name, fk_countrycode_id = p_fk_countrycode_id, MobileNumber = p_MobileNumber,
      EmailID = p_EmailID, fk_tshirtsize_id = p_fk_tshirtsize_id, Fk_foodTypeId = p_Fk_foodTypeId,
      partnername = p_partnername, countryid = p_countryid, partnermobilenumber = p_partnermobilenumber,
      partneremailid = p_partneremailid, partnergender = p_partnergender, remark = p_remark,
      DistrictNumber = p_DistrictNumber, Clubname = p_Clubname, amount = p_amount,
      remark1 = IFNULL(p_remark1, remark1), remark2 = IFNULL(p_remark2, remark2),
      fk_designation_id = IFNULL(p_fk_designation_id, fk_designation_id),
      transaction_id = IFNULL(p_transaction_id, transaction_id),
      fk_registration_type_id = IFNULL(p_fk_registration_type_id, fk_registration_type_id)
    WHERE pk_memberpayment_id = p_pk_memberpayment_id;
  END IF;
  SELECT * FROM memberpayment WHERE pk_memberpayment_id = p_pk_memberpayment_id;
END$$

CREATE PROCEDURE Web_Instamojo_AddupdateEventPaymentlinkMemberdetails(IN p_pk_memberpayment_id INT,
  IN p_fk_paymentlink_id INT, IN p_Fk_member_master_profile_id INT, IN p_member_name VARCHAR(200),
  IN p_fk_countrycode_id INT, IN p_MobileNumber VARCHAR(20), IN p_EmailID VARCHAR(200), IN p_fk_tshirtsize_id INT,
  IN p_Fk_foodTypeId INT, IN p_partnername VARCHAR(200), IN p_countryid INT, IN p_partnermobilenumber VARCHAR(20),
  IN p_partneremailid VARCHAR(200), IN p_partnergender VARCHAR(20), IN p_remark VARCHAR(500),
  IN p_DistrictNumber VARCHAR(50), IN p_Clubname VARCHAR(200), IN p_amount DECIMAL(12,2), IN p_remark1 VARCHAR(500),
  IN p_remark2 VARCHAR(500), IN p_fk_designation_id INT, IN p_transaction_id VARCHAR(100))
BEGIN
  CALL web_cashfree_event_AddupdateEventPaymentlinkMemberdetails(p_pk_memberpayment_id, p_fk_paymentlink_id,
    p_Fk_member_master_profile_id, p_member_name, p_fk_countrycode_id, p_MobileNumber, p_EmailID, p_fk_tshirtsize_id,
    p_Fk_foodTypeId, p_partnername, p_countryid, p_partnermobilenumber, p_partneremailid, p_partnergender, p_remark,
    p_DistrictNumber, p_Clubname, p_amount, p_remark1, p_remark2, p_fk_designation_id, p_transaction_id, NULL);
END$$

CREATE PROCEDURE Web_Instamojo_UpdatememberDetails_new(IN p_pk_memberpayment_id INT,
  IN p_fk_paymentlink_id INT, IN p_Fk_member_master_profile_id INT, IN p_member_name VARCHAR(200),
  IN p_fk_countrycode_id INT, IN p_MobileNumber VARCHAR(20), IN p_EmailID VARCHAR(200), IN p_fk_tshirtsize_id INT,
  IN p_Fk_foodTypeId INT, IN p_partnername VARCHAR(200), IN p_countryid INT, IN p_partnermobilenumber VARCHAR(20),
  IN p_partneremailid VARCHAR(200), IN p_partnergender VARCHAR(20), IN p_remark VARCHAR(500),
  IN p_DistrictNumber VARCHAR(50), IN p_Clubname VARCHAR(200), IN p_amount DECIMAL(12,2))
BEGIN
  CALL web_cashfree_event_AddupdateEventPaymentlinkMemberdetails(p_pk_memberpayment_id, p_fk_paymentlink_id,
    p_Fk_member_master_profile_id, p_member_name, p_fk_countrycode_id, p_MobileNumber, p_EmailID, p_fk_tshirtsize_id,
    p_Fk_foodTypeId, p_partnername, p_countryid, p_partnermobilenumber, p_partneremailid, p_partnergender, p_remark,
    p_DistrictNumber, p_Clubname, p_amount, NULL, NULL, NULL, NULL, NULL);
END$$

-- Event links: the same lists as the payment links.
CREATE PROCEDURE Web_Instamojo_EventpaymentlinkDistrictlist(IN p_Fk_paymentID INT)
BEGIN
  CALL Web_Instamojo_BindDistrictlist(p_Fk_paymentID);
END$$

CREATE PROCEDURE Web_Instamojo_EventpaymentlinkBindClublist_new(IN p_Fk_paymentID INT, IN p_fk_district_master_id INT)
BEGIN
  CALL Web_Instamojo_getBindClublist_new(p_Fk_paymentID, p_fk_district_master_id);
END$$

CREATE PROCEDURE Web_Instamojo_getEventpaymentlink_memberlist(IN p_Fk_paymentID INT, IN p_Filter_Fk_club_id INT)
BEGIN
  CALL Web_Instamojo_getallmembersagainstlink(p_Fk_paymentID, 0, p_Filter_Fk_club_id);
END$$

CREATE PROCEDURE Web_Instamojo_getEventpaymentlinkDetails(IN p_Fk_member_master_profile_id INT, IN p_fk_payment_id INT)
BEGIN
  CALL Web_Instamojo_getlinkDetails_new(p_Fk_member_master_profile_id, p_fk_payment_id);
END$$

CREATE PROCEDURE getwhatsappemailbalance(IN p_fk_groupmaster_id INT)
BEGIN
  SELECT * FROM whatsapp_email_balance WHERE fk_groupmaster_id = p_fk_groupmaster_id;
END$$

DELIMITER ;

-- Instamojo payments and settlements
CREATE TABLE instamojo_payment_request (
  pk_request_id INT AUTO_INCREMENT PRIMARY KEY,
  fk_memberpayment_id INT,
  fk_payment_id INT,
  fk_member_master_profile_id INT,
  Pk_membership_member_fees_id INT,
  Fk_membershipdues_id INT,
  Feestypeflag INT,
  Modifiedby INT,
  pid VARCHAR(100) UNIQUE,
  puser VARCHAR(200),
  pphone VARCHAR(20),
  pemail VARCHAR(200),
  pbuyer_name VARCHAR(200),
  pamount DECIMAL(12,2),
  ppurpose VARCHAR(200),
  pstatus VARCHAR(50),
  psend_sms TINYINT,
  psend_email TINYINT,
  psms_status VARCHAR(50),
  pemail_status VARCHAR(50),
  pshorturl VARCHAR(500),
  plongurl VARCHAR(500),
  predirect_url VARCHAR(500),
  pwebhook VARCHAR(500),
  pscheduled_at VARCHAR(50),
  pexpires_at VARCHAR(50),
  pallow_repeated_payments TINYINT,
  pmark_fulfilled TINYINT,
  presource_uri VARCHAR(500)
);
CREATE TABLE settlement (
  pk_settlement_id INT AUTO_INCREMENT PRIMARY KEY,
  Pk_combine_id INT,
  settlement_id VARCHAR(100),
  submerchant VARCHAR(200),
  amount DECIMAL(12,2),
  type VARCHAR(50),
  success TINYINT,
  message VARCHAR(500),
  ProfileID INT,
  SelectedYear VARCHAR(9),
  fk_payment_id INT,
  group_id INT
);

DELIMITER $$

CREATE PROCEDURE WEB_Instamojo_UpdateEventPayment_RequestID(IN p_InstamojoPaymentID VARCHAR(100), IN p_pk_memberpayment_id INT,
  IN p_redirect_url VARCHAR(500), IN p_webhook_url VARCHAR(500))
BEGIN
  UPDATE memberpayment SET payment_request_id = p_InstamojoPaymentID, redirect_url = p_redirect_url, webhook_url = p_webhook_url
  WHERE pk_memberpayment_id = p_pk_memberpayment_id;
END$$

-- Adds the member's registration on the link if there is none, then stores the payment on it.
CREATE PROCEDURE Web_Instamojo_AddUpdateMemberonlineonlineentry(IN p_fk_payment_id INT, IN p_profile_id INT,
  IN p_Instamojopayment_id VARCHAR(100), IN p_payment_status VARCHAR(50), IN p_payment_request_id VARCHAR(100))
BEGIN
  DECLARE v_id INT;
  SELECT MAX(pk_memberpayment_id) INTO v_id FROM memberpayment
  WHERE fk_payment_id = p_fk_payment_id AND Fk_member_master_profile_id = p_profile_id;
  IF v_id IS NULL THEN
    INSERT INTO memberpayment (fk_payment_id, Fk_member_master_profile_id, member_name, fk_countrycode_id, MobileNumber, EmailID, amount)
    SELECT p_fk_payment_id, p_profile_id, m.member_name, m.fk_countrycode_id, m.MobileNumber, m.EmailID,
      (SELECT amount FROM paymentlink WHERE pk_payment_id = p_fk_payment_id)
    FROM member_master_profile m WHERE m.pk_member_master_profile_id = p_profile_id;
    SET v_id = IF(ROW_COUNT() > 0, LAST_INSERT_ID(), NULL);
  END IF;
  CALL Web_Instamojo_AddUpdateMemberonlineonlineentry_New(v_id, p_Instamojopayment_id, p_payment_status, p_payment_request_id);
END$$

CREATE PROCEDURE Web_Instamojo_AddUpdateMemberonlineonlineentry_New(IN p_pk_memberpayment_id INT,
  IN p_Instamojopayment_id VARCHAR(100), IN p_payment_status VARCHAR(50), IN p_payment_request_id VARCHAR(100))
BEGIN
  UPDATE memberpayment SET Instamojopayment_id = p_Instamojopayment_id, payment_status = p_payment_status,
    payment_request_id = p_payment_request_id, is_paid = (p_payment_status = 'Credit')
  WHERE pk_memberpayment_id = p_pk_memberpayment_id;
  SELECT * FROM memberpayment WHERE pk_memberpayment_id = p_pk_memberpayment_id;
END$$

-- Stores a payment request record; one with the same pid is replaced.
CREATE PROCEDURE Web_Instamojo_Paymentlin_addupdatepaymentlindetails_new(IN p_Tpk_memberpayment_id INT,
  IN p_TFk_payment_id INT, IN p_TFk_member_master_profile_id INT, IN p_Modifiedby INT, IN p_pid VARCHAR(100),
  IN p_puser VARCHAR(200), IN p_pphone VARCHAR(20), IN p_pemail VARCHAR(200), IN p_pbuyer_name VARCHAR(200),
  IN p_pamount DECIMAL(12,2), IN p_ppurpose VARCHAR(200), IN p_pstatus VARCHAR(50), IN p_psend_sms TINYINT,
  IN p_psend_email TINYINT, IN p_psms_status VARCHAR(50), IN p_pemail_status VARCHAR(50), IN p_pshorturl VARCHAR(500),
  IN p_plongurl VARCHAR(500), IN p_predirect_url VARCHAR(500), IN p_pwebhook VARCHAR(500), IN p_pscheduled_at VARCHAR(50),
  IN p_pexpires_at VARCHAR(50), IN p_pallow_repeated_payments TINYINT, IN p_pmark_fulfilled TINYINT, IN p_presource_uri VARCHAR(500))
BEGIN
  REPLACE INTO instamojo_payment_request (fk_memberpayment_id, fk_payment_id, fk_member_master_profile_id, Modifiedby,
    pid, puser, pphone, pemail, pbuyer_name, pamount, ppurpose, pstatus, psend_sms, psend_email, psms_status,
    pemail_status, pshorturl, plongurl, predirect_url, pwebhook, pscheduled_at, pexpires_at, pallow_repeated_payments,
    pmark_fulfilled, presource_uri)
  VALUES (p_Tpk_memberpayment_id, p_TFk_payment_id, p_TFk_member_master_profile_id, p_Modifiedby, p_pid, p_puser,
    p_pphone, p_pemail, p_pbuyer_name, p_pamount, p_ppurpose, p_pstatus, p_psend_sms, p_psend_email, p_psms_status,
    p_pemail_status, p_pshorturl, p_plongurl, p_predirect_url, p_pwebhook, p_pscheduled_at, p_pexpires_at,
    p_pallow_repeated_payments, p_pmark_fulfilled, p_presource_uri);
  SELECT * FROM instamojo_payment_request WHERE pk_request_id = LAST_INSERT_ID();
END$$

CREATE PROCEDURE Web_Instamojo_UpdateSettlementDetails(INOUT p_Pk_combine_Out_id DECIMAL(18,0), IN p_Pk_combine_id INT,
  IN p_settlement_id VARCHAR(100), IN p_submerchant VARCHAR(200), IN p_amount DECIMAL(12,2), IN p_type VARCHAR(50),
  IN p_success TINYINT, IN p_message VARCHAR(500), IN p_ProfileID INT, IN p_SelectedYear VARCHAR(9),
  IN p_fk_payment_id INT, IN p_group_id INT)
BEGIN
  SELECT MAX(pk_settlement_id) INTO p_Pk_combine_Out_id FROM settlement WHERE settlement_id = p_settlement_id;
  IF p_Pk_combine_Out_id IS NULL THEN
    INSERT INTO settlement (settlement_id) VALUES (p_settlement_id);
    SET p_Pk_combine_Out_id = LAST_INSERT_ID();
  END IF;
  UPDATE settlement SET Pk_combine_id = p_Pk_combine_id, submerchant = p_submerchant, amount = p_amount, type = p_type,
    success = p_success, message = p_message, ProfileID = p_ProfileID, SelectedYear = p_SelectedYear,
    fk_payment_id = p_fk_payment_id, group_id = p_group_id
  WHERE pk_settlement_id = p_Pk_combine_Out_id;
END$$

-- The members whose link registration or membership fee carries that Instamojo payment id.
CREATE PROCEDURE Get_Instamojo_memberIDs(IN p_Var_PaymentID VARCHAR(100))
BEGIN
  SELECT pk_member_master_profile_id, member_name, EmailID, MobileNumber FROM member_master_profile
  WHERE pk_member_master_profile_id IN (
    SELECT Fk_member_master_profile_id FROM memberpayment WHERE Instamojopayment_id = p_Var_PaymentID
    UNION SELECT fk_member_master_profile_id FROM membership_member_fees WHERE Instamojopayment_id = p_Var_PaymentID);
END$$

DELIMITER ;

-- Membership and district dues (cls_marketplace, cls_membershipdues)
CREATE TABLE membership_member_fees (
  Pk_membership_member_fees_id INT AUTO_INCREMENT PRIMARY KEY,
  fk_membershipdues_id INT,
  fk_member_master_profile_id INT,
  Feestype INT,
  amount DECIMAL(12,2),
  is_paid TINYINT DEFAULT 0,
  payment_status VARCHAR(50),
  Instamojopayment_id VARCHAR(100),
  payment_request_id VARCHAR(100),
  cf_order_id VARCHAR(50),
  order_id VARCHAR(100),
  redirect_url VARCHAR(500),
  webhook_url VARCHAR(500),
  pid VARCHAR(100),
  isonoffline INT,
  Paymenttype INT,
  bankname VARCHAR(200),
  chequnumber VARCHAR(50),
  photo VARCHAR(200),
  givento VARCHAR(200),
  BankTransactionID VARCHAR(100),
  paymentdate VARCHAR(30),
  remark VARCHAR(500),
  Modifiedby INT
);
CREATE TABLE membershipdues (
  pk_Membershipdues_id INT AUTO_INCREMENT PRIMARY KEY,
  fk_group_master_id INT,
  purpose VARCHAR(200),
  purposelogo VARCHAR(200),
  purposeeventimage VARCHAR(200),
  Background_image VARCHAR(200),
  SelectedYear VARCHAR(9)
);
CREATE TABLE districtdues (
  pk_DistrictDues_id INT AUTO_INCREMENT PRIMARY KEY,
  fk_district_master_id INT,
  purpose VARCHAR(200),
  purposelogo VARCHAR(200),
  purposeeventimage VARCHAR(200),
  Background_image VARCHAR(200),
  SelectedYear VARCHAR(9)
);
-- A club's district-dues fee: the paid, payment and offline fields of a membership fee.
CREATE TABLE districtdues_club_member_fees LIKE membership_member_fees;
ALTER TABLE districtdues_club_member_fees
  CHANGE Pk_membership_member_fees_id Pk_DistrictDues_club_member_fees_id INT AUTO_INCREMENT,
  CHANGE fk_membershipdues_id fk_DistrictDues_id INT,
  CHANGE fk_member_master_profile_id fk_DistrictDues_Club_member_id INT,
  ADD fk_group_master_id INT AFTER fk_DistrictDues_id;

-- A fee row with its dues and its member or club.
CREATE VIEW membership_fee_detail AS
  SELECT f.*, d.fk_group_master_id, d.purpose, d.SelectedYear, m.member_name, m.EmailID, m.MobileNumber
  FROM membership_member_fees f
  JOIN membershipdues d ON d.pk_Membershipdues_id = f.fk_membershipdues_id
  LEFT JOIN member_master_profile m ON m.pk_member_master_profile_id = f.fk_member_master_profile_id;
CREATE VIEW districtdues_fee_detail AS
  SELECT f.*, d.fk_district_master_id, d.purpose, d.SelectedYear, g.group_name, m.member_name
  FROM districtdues_club_member_fees f
  JOIN districtdues d ON d.pk_DistrictDues_id = f.fk_DistrictDues_id
  LEFT JOIN group_master g ON g.pk_group_master_id = f.fk_group_master_id
  LEFT JOIN member_master_profile m ON m.pk_member_master_profile_id = f.fk_DistrictDues_Club_member_id;

DELIMITER $$

CREATE PROCEDURE Web_getMembershipduesMemberDetails(IN p_Fk_member_master_profile_id INT, IN p_fk_Membershipdues_id INT)
BEGIN
  SELECT * FROM membership_fee_detail
  WHERE fk_member_master_profile_id = p_Fk_member_master_profile_id AND fk_membershipdues_id = p_fk_Membershipdues_id
  ORDER BY Pk_membership_member_fees_id;
END$$

CREATE PROCEDURE Web_getMembershipduesMemberDetails_V1(IN p_Fk_member_master_profile_id INT, IN p_fk_Membershipdues_id INT)
BEGIN
  CALL Web_getMembershipduesMemberDetails(p_Fk_member_master_profile_id, p_fk_Membershipdues_id);
END$$

CREATE PROCEDURE Web_getDistrictduesClubDetails(IN p_fk_group_master_id INT, IN p_fk_DistrictDues_id INT)
BEGIN
  SELECT * FROM districtdues_fee_detail
  WHERE fk_group_master_id = p_fk_group_master_id AND fk_DistrictDues_id = p_fk_DistrictDues_id
  ORDER BY Pk_DistrictDues_club_member_fees_id;
END$$

CREATE PROCEDURE Web_membershpdues_GetMembershipDuesMemberlistAndDetails(IN p_Fk_Membershipdues_id INT)
BEGIN
  SELECT * FROM membership_fee_detail WHERE fk_membershipdues_id = p_Fk_Membershipdues_id
  ORDER BY member_name, Pk_membership_member_fees_id;
  SELECT * FROM membershipdues WHERE pk_Membershipdues_id = p_Fk_Membershipdues_id;
END$$

CREATE PROCEDURE Web_membershpdues_GetMembershipDuesMemberlistAndDetails_V1(IN p_Fk_Membershipdues_id INT)
BEGIN
  CALL Web_membershpdues_GetMembershipDuesMemberlistAndDetails(p_Fk_Membershipdues_id);
END$$

CREATE PROCEDURE Web_Districtdues_GetDistrictDuesClublistAndDetails(IN p_pk_DistrictDues_id INT)
BEGIN
  SELECT * FROM districtdues_fee_detail WHERE fk_DistrictDues_id = p_pk_DistrictDues_id
  ORDER BY group_name, Pk_DistrictDues_club_member_fees_id;
  SELECT * FROM districtdues WHERE pk_DistrictDues_id = p_pk_DistrictDues_id;
END$$

CREATE PROCEDURE WEB_UpdateMembershipDues_InstamojoPayment_RequestID_V1(INOUT p_out_id DECIMAL(18,0),
  IN p_InstamojoPaymentID VARCHAR(100), IN p_Pk_membership_member_fees_id INT, IN p_Fk_membershipDues_ID INT)
BEGIN
  UPDATE membership_member_fees SET payment_request_id = p_InstamojoPaymentID
  WHERE Pk_membership_member_fees_id = p_Pk_membership_member_fees_id AND fk_membershipdues_id = p_Fk_membershipDues_ID;
  SELECT IFNULL(MAX(Pk_membership_member_fees_id), 0) INTO p_out_id FROM membership_member_fees
  WHERE Pk_membership_member_fees_id = p_Pk_membership_member_fees_id AND fk_membershipdues_id = p_Fk_membershipDues_ID;
END$$

CREATE PROCEDURE WEB_UpdateDistrictDues_InstamojoPayment_RequestID(INOUT p_out_id DECIMAL(18,0),
  IN p_InstamojoPaymentID VARCHAR(100), IN p_Pk_DistrictDues_club_member_fees_id INT, IN p_fk_District_Dues_id INT)
BEGIN
  UPDATE districtdues_club_member_fees SET payment_request_id = p_InstamojoPaymentID
  WHERE Pk_DistrictDues_club_member_fees_id = p_Pk_DistrictDues_club_member_fees_id AND fk_DistrictDues_id = p_fk_District_Dues_id;
  SELECT IFNULL(MAX(Pk_DistrictDues_club_member_fees_id), 0) INTO p_out_id FROM districtdues_club_member_fees
  WHERE Pk_DistrictDues_club_member_fees_id = p_Pk_DistrictDues_club_member_fees_id AND fk_DistrictDues_id = p_fk_District_Dues_id;
END$$

CREATE PROCEDURE Web_Update_MembershipDues_PaymentDetails_V1(IN p_Pk_membership_member_fees_id INT,
  IN p_Fk_membershipdues_id INT, IN p_Modifiedby INT, IN p_pid VARCHAR(100), IN p_predirect_url VARCHAR(500), IN p_pwebhook VARCHAR(500))
BEGIN
  UPDATE membership_member_fees SET pid = p_pid, redirect_url = p_predirect_url, webhook_url = p_pwebhook, Modifiedby = p_Modifiedby
  WHERE Pk_membership_member_fees_id = p_Pk_membership_member_fees_id AND fk_membershipdues_id = p_Fk_membershipdues_id;
  SELECT * FROM membership_member_fees WHERE Pk_membership_member_fees_id = p_Pk_membership_member_fees_id;
END$$

CREATE PROCEDURE Web_Update_DistrictDues_PaymentDetails(IN p_Pk_DistrictDues_club_member_fees_id INT,
  IN p_fk_District_Dues_id INT, IN p_Modifiedby INT, IN p_pid VARCHAR(100), IN p_predirect_url VARCHAR(500), IN p_pwebhook VARCHAR(500))
BEGIN
  UPDATE districtdues_club_member_fees SET pid = p_pid, redirect_url = p_predirect_url, webhook_url = p_pwebhook, Modifiedby = p_Modifiedby
  WHERE Pk_DistrictDues_club_member_fees_id = p_Pk_DistrictDues_club_member_fees_id AND fk_DistrictDues_id = p_fk_District_Dues_id;
  SELECT * FROM districtdues_club_member_fees WHERE Pk_DistrictDues_club_member_fees_id = p_Pk_DistrictDues_club_member_fees_id;
END$$

-- Stores a payment request record for a fee row; one with the same pid is replaced.
CREATE PROCEDURE Web_Update_MembershipDues_PaymentDetails(IN p_Pk_membership_member_fees_id INT,
  IN p_Fk_membershipdues_id INT, IN p_TFk_member_master_profile_id INT, IN p_Modifiedby INT, IN p_pid VARCHAR(100),
  IN p_puser VARCHAR(200), IN p_pphone VARCHAR(20), IN p_pemail VARCHAR(200), IN p_pbuyer_name VARCHAR(200),
  IN p_pamount DECIMAL(12,2), IN p_ppurpose VARCHAR(200), IN p_pstatus VARCHAR(50), IN p_psend_sms TINYINT,
  IN p_psend_email TINYINT, IN p_psms_status VARCHAR(50), IN p_pemail_status VARCHAR(50), IN p_pshorturl VARCHAR(500),
  IN p_plongurl VARCHAR(500), IN p_predirect_url VARCHAR(500), IN p_pwebhook VARCHAR(500), IN p_pscheduled_at VARCHAR(50),
  IN p_pexpires_at VARCHAR(50), IN p_pallow_repeated_payments TINYINT, IN p_pmark_fulfilled TINYINT,
  IN p_presource_uri VARCHAR(500), IN p_Feestypeflag INT)
BEGIN
  REPLACE INTO instamojo_payment_request (Pk_membership_member_fees_id, Fk_membershipdues_id, fk_member_master_profile_id,
    Modifiedby, Feestypeflag, pid, puser, pphone, pemail, pbuyer_name, pamount, ppurpose, pstatus, psend_sms, psend_email,
    psms_status, pemail_status, pshorturl, plongurl, predirect_url, pwebhook, pscheduled_at, pexpires_at,
    pallow_repeated_payments, pmark_fulfilled, presource_uri)
  VALUES (p_Pk_membership_member_fees_id, p_Fk_membershipdues_id, p_TFk_member_master_profile_id, p_Modifiedby,
    p_Feestypeflag, p_pid, p_puser, p_pphone, p_pemail, p_pbuyer_name, p_pamount, p_ppurpose, p_pstatus, p_psend_sms,
    p_psend_email, p_psms_status, p_pemail_status, p_pshorturl, p_plongurl, p_predirect_url, p_pwebhook,
    p_pscheduled_at, p_pexpires_at, p_pallow_repeated_payments, p_pmark_fulfilled, p_presource_uri);
  SELECT * FROM instamojo_payment_request WHERE pk_request_id = LAST_INSERT_ID();
END$$

CREATE PROCEDURE Web_UpdateMembershipduespaidflag(IN p_Fk_membershipdues_id INT, IN p_Pk_membership_member_fees_id INT,
  IN p_fk_membership_member_id INT, IN p_Feestype INT, IN p_Instamojopayment_id VARCHAR(100),
  IN p_payment_status VARCHAR(50), IN p_payment_request_id VARCHAR(100))
BEGIN
  UPDATE membership_member_fees SET Instamojopayment_id = p_Instamojopayment_id, payment_status = p_payment_status,
    payment_request_id = p_payment_request_id, is_paid = (p_payment_status = 'Credit')
  WHERE Pk_membership_member_fees_id = p_Pk_membership_member_fees_id AND fk_membershipdues_id = p_Fk_membershipdues_id;
  SELECT * FROM membership_member_fees WHERE Pk_membership_member_fees_id = p_Pk_membership_member_fees_id;
END$$

CREATE PROCEDURE Web_UpdateMembershipduespaidflag_V1(IN p_Fk_membershipdues_id INT, IN p_Pk_membership_member_fees_id INT,
  IN p_fk_membership_member_id INT, IN p_Feestype INT, IN p_Instamojopayment_id VARCHAR(100),
  IN p_payment_status VARCHAR(50), IN p_payment_request_id VARCHAR(100))
BEGIN
  CALL Web_UpdateMembershipduespaidflag(p_Fk_membershipdues_id, p_Pk_membership_member_fees_id, p_fk_membership_member_id,
    p_Feestype, p_Instamojopayment_id, p_payment_status, p_payment_request_id);
END$$

CREATE PROCEDURE Web_UpdateDistrictduespaidflag(IN p_fk_District_Dues_id INT, IN p_Pk_DistrictDues_club_member_fees_id INT,
  IN p_fk_DistrictDues_Club_member_id INT, IN p_Feestype INT, IN p_Instamojopayment_id VARCHAR(100),
  IN p_payment_status VARCHAR(50), IN p_payment_request_id VARCHAR(100))
BEGIN
  UPDATE districtdues_club_member_fees SET Instamojopayment_id = p_Instamojopayment_id, payment_status = p_payment_status,
    payment_request_id = p_payment_request_id, is_paid = (p_payment_status = 'Credit')
  WHERE Pk_DistrictDues_club_member_fees_id = p_Pk_DistrictDues_club_member_fees_id AND fk_DistrictDues_id = p_fk_District_Dues_id;
  SELECT * FROM districtdues_club_member_fees WHERE Pk_DistrictDues_club_member_fees_id = p_Pk_DistrictDues_club_member_fees_id;
END$$

CREATE PROCEDURE Web_Update_MembershipDues_PaymentDetails_foroffline_V1(IN p_Pk_membership_member_fees_id INT,
  IN p_Fk_membershipdues_id INT, IN p_Modifiedby INT, IN p_pid VARCHAR(100), IN p_isonoffline INT, IN p_Paymenttype INT,
  IN p_bankname VARCHAR(200), IN p_chequnumber VARCHAR(50), IN p_photo VARCHAR(200), IN p_givento VARCHAR(200),
  IN p_BankTransactionID VARCHAR(100), IN p_paymentdate VARCHAR(30), IN p_remark VARCHAR(500))
BEGIN
  UPDATE membership_member_fees SET Modifiedby = p_Modifiedby, pid = p_pid, isonoffline = p_isonoffline,
    Paymenttype = p_Paymenttype, bankname = p_bankname, chequnumber = p_chequnumber, photo = p_photo, givento = p_givento,
    BankTransactionID = p_BankTransactionID, paymentdate = p_paymentdate, remark = p_remark, is_paid = 1
  WHERE Pk_membership_member_fees_id = p_Pk_membership_member_fees_id AND fk_membershipdues_id = p_Fk_membershipdues_id;
  SELECT * FROM membership_member_fees WHERE Pk_membership_member_fees_id = p_Pk_membership_member_fees_id;
END$$

CREATE PROCEDURE Web_Update_DistrictDues_PaymentDetails_foroffline(IN p_Pk_DistrictDues_club_member_fees_id INT,
  IN p_fk_DistrictDues_id INT, IN p_Modifiedby INT, IN p_pid VARCHAR(100), IN p_isonoffline INT, IN p_Paymenttype INT,
  IN p_bankname VARCHAR(200), IN p_chequnumber VARCHAR(50), IN p_photo VARCHAR(200), IN p_givento VARCHAR(200),
  IN p_BankTransactionID VARCHAR(100), IN p_paymentdate VARCHAR(30), IN p_remark VARCHAR(500))
BEGIN
  UPDATE districtdues_club_member_fees SET Modifiedby = p_Modifiedby, pid = p_pid, isonoffline = p_isonoffline,
    Paymenttype = p_Paymenttype, bankname = p_bankname, chequnumber = p_chequnumber, photo = p_photo, givento = p_givento,
    BankTransactionID = p_BankTransactionID, paymentdate = p_paymentdate, remark = p_remark, is_paid = 1
  WHERE Pk_DistrictDues_club_member_fees_id = p_Pk_DistrictDues_club_member_fees_id AND fk_DistrictDues_id = p_fk_DistrictDues_id;
  SELECT * FROM districtdues_club_member_fees WHERE Pk_DistrictDues_club_member_fees_id = p_Pk_DistrictDues_club_member_fees_id;
END$$

DELIMITER ;

-- Cashfree orders (cls_membershipdues, cls_event_v2, cls_payment)
CREATE TABLE cashfree_order (
  pk_cashfree_order_id INT AUTO_INCREMENT PRIMARY KEY,
  fk_memberpayment_id INT,
  Pk_membership_member_fees_id INT,
  Fk_membershipdues_id INT,
  fk_member_master_profile_id INT,
  Feestypeflag INT,
  Modifiedby INT,
  cf_order_id VARCHAR(50),
  created_at DATETIME,
  entity VARCHAR(50),
  order_amount DECIMAL(12,2),
  order_currency VARCHAR(10),
  order_expiry_time DATETIME,
  order_id VARCHAR(100),
  order_note VARCHAR(500),
  order_status VARCHAR(50),
  order_tags VARCHAR(500),
  payment_session_id VARCHAR(200),
  payments_url VARCHAR(500),
  refunds_url VARCHAR(500),
  settlements_url VARCHAR(500)
);

DELIMITER $$

CREATE PROCEDURE Web_cashfree_getMembershipduesMemberDetails(IN p_Fk_member_master_profile_id INT, IN p_fk_Membershipdues_id INT)
BEGIN
  CALL Web_getMembershipduesMemberDetails(p_Fk_member_master_profile_id, p_fk_Membershipdues_id);
END$$

CREATE PROCEDURE Web_cashfree_membershpdues_GetMembershipDuesMemberlistAndDetails(IN p_Fk_Membershipdues_id INT)
BEGIN
  CALL Web_membershpdues_GetMembershipDuesMemberlistAndDetails(p_Fk_Membershipdues_id);
END$$

-- Stores the gateway's order for a membership fee row and puts its ids on the row.
CREATE PROCEDURE Web_cash_free_Update_MembershipDues_PaymentDetails(IN p_Pk_membership_member_fees_id INT,
  IN p_Fk_membershipdues_id INT, IN p_Fk_member_master_profile_id INT, IN p_Modifiedby INT, IN p_Feestypeflag INT,
  IN p_cf_order_id VARCHAR(50), IN p_created_at DATETIME, IN p_entity VARCHAR(50), IN p_order_amount DECIMAL(12,2),
  IN p_order_currency VARCHAR(10), IN p_order_expiry_time DATETIME, IN p_order_id VARCHAR(100), IN p_order_note VARCHAR(500),
  IN p_order_status VARCHAR(50), IN p_order_tags VARCHAR(500), IN p_payment_session_id VARCHAR(200),
  IN p_payments_url VARCHAR(500), IN p_refunds_url VARCHAR(500), IN p_settlements_url VARCHAR(500))
BEGIN
  INSERT INTO cashfree_order (Pk_membership_member_fees_id, Fk_membershipdues_id, fk_member_master_profile_id, Modifiedby,
    Feestypeflag, cf_order_id, created_at, entity, order_amount, order_currency, order_expiry_time, order_id, order_note,
    order_status, order_tags, payment_session_id, payments_url, refunds_url, settlements_url)
  VALUES (p_Pk_membership_member_fees_id, p_Fk_membershipdues_id, p_Fk_member_master_profile_id, p_Modifiedby,
    p_Feestypeflag, p_cf_order_id, p_created_at, p_entity, p_order_amount, p_order_currency, p_order_expiry_time, p_order_id,
    p_order_note, p_order_status, p_order_tags, p_payment_session_id, p_payments_url, p_refunds_url, p_settlements_url);
  UPDATE membership_member_fees SET cf_order_id = p_cf_order_id, order_id = p_order_id, Modifiedby = p_Modifiedby
  WHERE Pk_membership_member_fees_id = p_Pk_membership_member_fees_id;
  SELECT * FROM cashfree_order WHERE pk_cashfree_order_id = LAST_INSERT_ID();
END$$

-- Stores the gateway's order for an event link registration and puts its ids on the row.
CREATE PROCEDURE Web_cash_free_Update_EventPaymentlink_PaymentDetails_v2(IN p_pk_memberpayment_id INT,
  IN p_cf_order_id VARCHAR(50), IN p_created_at DATETIME, IN p_entity VARCHAR(50), IN p_order_amount DECIMAL(12,2),
  IN p_order_currency VARCHAR(10), IN p_order_expiry_time DATETIME, IN p_order_id VARCHAR(100), IN p_order_note VARCHAR(500),
  IN p_order_status VARCHAR(50), IN p_order_tags VARCHAR(500), IN p_payment_session_id VARCHAR(200),
  IN p_payments_url VARCHAR(500), IN p_refunds_url VARCHAR(500), IN p_settlements_url VARCHAR(500))
BEGIN
  INSERT INTO cashfree_order (fk_memberpayment_id, cf_order_id, created_at, entity, order_amount, order_currency,
    order_expiry_time, order_id, order_note, order_status, order_tags, payment_session_id, payments_url, refunds_url, settlements_url)
  VALUES (p_pk_memberpayment_id, p_cf_order_id, p_created_at, p_entity, p_order_amount, p_order_currency,
    p_order_expiry_time, p_order_id, p_order_note, p_order_status, p_order_tags, p_payment_session_id, p_payments_url,
    p_refunds_url, p_settlements_url);
  UPDATE memberpayment SET cf_order_id = p_cf_order_id, order_id = p_order_id WHERE pk_memberpayment_id = p_pk_memberpayment_id;
  SELECT * FROM cashfree_order WHERE pk_cashfree_order_id = LAST_INSERT_ID();
END$$

CREATE PROCEDURE Web_cashfree_UpdateMembershipduespaidflag(IN p_Fk_membershipdues_id INT, IN p_Pk_membership_member_fees_id INT,
  IN p_fk_membership_member_id INT, IN p_Feestype INT, IN p_cf_order_id VARCHAR(50), IN p_payment_status VARCHAR(50),
  IN p_order_id VARCHAR(100))
BEGIN
  UPDATE membership_member_fees SET cf_order_id = p_cf_order_id, order_id = p_order_id, payment_status = p_payment_status,
    is_paid = (p_payment_status = 'PAID')
  WHERE Pk_membership_member_fees_id = p_Pk_membership_member_fees_id AND fk_membershipdues_id = p_Fk_membershipdues_id;
  SELECT * FROM membership_member_fees WHERE Pk_membership_member_fees_id = p_Pk_membership_member_fees_id;
END$$

CREATE PROCEDURE Web_cashfree_Update_event_paymentlink_paidflag_v2(IN p_fk_memberpayment_id INT, IN p_cf_order_id VARCHAR(50),
  IN p_payment_status VARCHAR(50), IN p_order_id VARCHAR(100))
BEGIN
  UPDATE memberpayment SET cf_order_id = p_cf_order_id, order_id = p_order_id, payment_status = p_payment_status,
    is_paid = (p_payment_status = 'PAID')
  WHERE pk_memberpayment_id = p_fk_memberpayment_id;
  SELECT * FROM memberpayment WHERE pk_memberpayment_id = p_fk_memberpayment_id;
END$$

CREATE PROCEDURE Web_cashfree_MembershipDues_PaymentDetails_foroffline_V2(IN p_Pk_membership_member_fees_id INT,
  IN p_Fk_membershipdues_id INT, IN p_Modifiedby INT, IN p_pid VARCHAR(100), IN p_isonoffline INT, IN p_Paymenttype INT,
  IN p_bankname VARCHAR(200), IN p_chequnumber VARCHAR(50), IN p_photo VARCHAR(200), IN p_givento VARCHAR(200),
  IN p_BankTransactionID VARCHAR(100), IN p_paymentdate VARCHAR(30), IN p_remark VARCHAR(500))
BEGIN
  CALL Web_Update_MembershipDues_PaymentDetails_foroffline_V1(p_Pk_membership_member_fees_id, p_Fk_membershipdues_id,
    p_Modifiedby, p_pid, p_isonoffline, p_Paymenttype, p_bankname, p_chequnumber, p_photo, p_givento,
    p_BankTransactionID, p_paymentdate, p_remark);
END$$

CREATE PROCEDURE web_cashfree_event_EventpaymentlinkDistrictlist(IN p_Fk_paymentID INT)
BEGIN
  CALL Web_Instamojo_BindDistrictlist(p_Fk_paymentID);
END$$

CREATE PROCEDURE web_cashfree_event_paymentlinkBindClublist_new(IN p_Fk_paymentID INT, IN p_fk_district_master_id INT)
BEGIN
  CALL Web_Instamojo_getBindClublist_new(p_Fk_paymentID, p_fk_district_master_id);
END$$

CREATE PROCEDURE web_cashfree_event_getEventpaymentlink_memberlist_v2(IN p_Fk_paymentID INT, IN p_Filter_Fk_club_id INT)
BEGIN
  CALL Web_Instamojo_getallmembersagainstlink(p_Fk_paymentID, 0, p_Filter_Fk_club_id);
END$$

CREATE PROCEDURE web_cashfree_event_getEventpaymentlinkDetails(IN p_Fk_member_master_profile_id INT, IN p_fk_payment_id INT)
BEGIN
  CALL Web_Instamojo_getlinkDetails_new(p_Fk_member_master_profile_id, p_fk_payment_id);
END$$

-- The stored order with that payment session and the row it pays for: 1 a membership fee, 2 an
-- event link registration. cf_order_id and order_id are the order's, not the row's latest.
CREATE PROCEDURE Web_cashfree_Payment_GetMaster_Data(IN p_TransactionType INT, IN p_SessionID VARCHAR(200))
BEGIN
  IF p_TransactionType = 1 THEN
    SELECT f.Pk_membership_member_fees_id, f.fk_membershipdues_id, f.fk_member_master_profile_id, f.Feestype, f.amount,
      f.is_paid, f.payment_status, f.Instamojopayment_id, f.payment_request_id, o.cf_order_id, o.order_id, f.redirect_url,
      f.webhook_url, f.pid, f.isonoffline, f.Paymenttype, f.bankname, f.chequnumber, f.photo, f.givento, f.BankTransactionID,
      f.paymentdate, f.remark, f.Modifiedby, f.fk_group_master_id, f.purpose, f.SelectedYear, f.member_name, f.EmailID,
      f.MobileNumber, o.payment_session_id, o.order_amount, o.order_currency, o.order_status
    FROM cashfree_order o JOIN membership_fee_detail f ON f.Pk_membership_member_fees_id = o.Pk_membership_member_fees_id
    WHERE o.payment_session_id = p_SessionID;
  ELSE
    SELECT d.pk_memberpayment_id, d.fk_payment_id, d.Fk_member_master_profile_id, d.member_name, d.fk_countrycode_id,
      d.MobileNumber, d.EmailID, d.fk_tshirtsize_id, d.Fk_foodTypeId, d.foodtype, d.partnername, d.countryid,
      d.partnermobilenumber, d.partneremailid, d.partnergender, d.remark, d.DistrictNumber, d.Clubname, d.amount, d.remark1,
      d.remark2, d.fk_designation_id, d.transaction_id, d.fk_registration_type_id, d.Instamojopayment_id,
      d.payment_request_id, d.payment_status, d.is_paid, d.redirect_url, d.webhook_url, d.Paymentgatewaytype,
      o.cf_order_id, o.order_id, d.purpose, d.link_amount, d.purposelogo, d.purposeeventimage, d.Background_image,
      d.Fk_userID, d.SelectedYear, d.is_event, d.fk_groupmaster_id, d.member_club_id, d.group_name, d.club_image,
      o.payment_session_id, o.order_amount, o.order_currency, o.order_status
    FROM cashfree_order o JOIN memberpayment_detail d ON d.pk_memberpayment_id = o.fk_memberpayment_id
    WHERE o.payment_session_id = p_SessionID AND p_TransactionType = 2;
  END IF;
END$$

DELIMITER ;
