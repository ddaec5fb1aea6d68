-- Sample rows for the example: a district, a club, a member, a membership dues with a fee row.
INSERT INTO district_master (pk_district_master_id, DistrictNumber, district_name) VALUES (1, '3141', 'Coastal');
INSERT INTO group_master (pk_group_master_id, group_name, club_image, fk_district_master_id) VALUES (1, 'Harbour Club', '', 1);
INSERT INTO member_master_profile (pk_member_master_profile_id, fk_group_master_id, member_name, fk_countrycode_id, MobileNumber, EmailID)
  VALUES (1, 1, 'Asha Rao', 91, '9000000001', 'asha@example.org');
INSERT INTO membershipdues (pk_Membershipdues_id, fk_group_master_id, purpose, SelectedYear) VALUES (1, 1, 'Annual dues', '2026-2027');
INSERT INTO membership_member_fees (Pk_membership_member_fees_id, fk_membershipdues_id, fk_member_master_profile_id, Feestype, amount)
  VALUES (1, 1, 1, 1, 1200.00);
