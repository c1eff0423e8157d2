-- 接口（IOT）交互日志：请求一行，响应写回同一行
SET NAMES utf8mb4;

CREATE TABLE IF NOT EXISTS 接口_IOT接口交互日志 (
  AID INT AUTO_INCREMENT PRIMARY KEY, 接口地址 NVARCHAR(200), 接口类型 INT, 请求内容 TEXT, 请求时间 DATETIME(3),
  响应内容 TEXT, 响应时间 DATETIME(3)
) DEFAULT CHARSET=utf8mb4;

DELIMITER //
CREATE OR REPLACE PROCEDURE 接口_IOT接口交互日志_请求记录(IN 接口地址 NVARCHAR(200), IN 接口类型 INT, IN 请求内容 TEXT, IN 请求时间 NVARCHAR(30))
BEGIN
  INSERT INTO 接口_IOT接口交互日志 (接口地址, 接口类型, 请求内容, 请求时间) VALUES (接口地址, 接口类型, 请求内容, 请求时间);
  SELECT LAST_INSERT_ID() AS AID;
END//

CREATE OR REPLACE PROCEDURE 接口_IOT接口交互日志_响应记录(IN AID INT, IN 响应时间 NVARCHAR(30), IN 响应内容 TEXT)
BEGIN
  UPDATE 接口_IOT接口交互日志 l SET l.响应时间 = 响应时间, l.响应内容 = 响应内容 WHERE l.AID = AID;
END//
DELIMITER ;
