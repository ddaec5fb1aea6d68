-- Tables and stored procedures behind RalneVik.Library, for MariaDB (see README).
-- Load into an empty database: mariadb ralnevik < db/schema.sql

CREATE TABLE district_master (
  pk_district_master_id INT AUTO_INCREMENT PRIMARY KEY,
  DistrictNumber VARCHAR(50),
  district_name VARCHAR(200)
);
