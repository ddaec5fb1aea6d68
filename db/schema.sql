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
