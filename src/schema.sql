-- The use cases' database: projects, use cases, non-spatial parameters and what a project saves.
CREATE TABLE IF NOT EXISTS projects (name VARCHAR(255) PRIMARY KEY, type VARCHAR(50) NOT NULL);
CREATE TABLE IF NOT EXISTS usecases (id INT PRIMARY KEY, name VARCHAR(100) NOT NULL);
CREATE TABLE IF NOT EXISTS nonspatial_params (id INT PRIMARY KEY, usecase_id INT NOT NULL, name VARCHAR(100) NOT NULL,
  units VARCHAR(50) NOT NULL, default_value DOUBLE NOT NULL);
CREATE TABLE IF NOT EXISTS nonspatial_values (project VARCHAR(255), param_id INT, value DOUBLE NOT NULL,
  PRIMARY KEY (project, param_id));
CREATE TABLE IF NOT EXISTS waterbodies (project VARCHAR(255), comid VARCHAR(50), area DOUBLE NOT NULL,
  PRIMARY KEY (project, comid));

INSERT IGNORE INTO usecases VALUES (19, 'WaterbodyAttributes');
INSERT IGNORE INTO nonspatial_params VALUES
  (1, 19, 'Water temperature', 'deg C', 20),
  (2, 19, 'pH', 'pH units', 7),
  (3, 19, 'Dissolved oxygen', 'mg/L', 8),
  (4, 19, 'Total suspended solids', 'mg/L', 10);
