-- MES 服务器：变量表、变量类型代码、发动机型号代码、物料验证、零部件追溯
SET NAMES utf8mb4;

-- PLC 变量（TagID 首位为分段：7 质量数据，9 报警；TagAdr 为 PLC 地址）
CREATE TABLE IF NOT EXISTS MES_基本变量_原始数据 (
  TagID INT PRIMARY KEY,
  TagName NVARCHAR(100) DEFAULT '',
  工位号 NVARCHAR(50),
  数据来源 NVARCHAR(50) DEFAULT '',
  IP NVARCHAR(50) DEFAULT '',
  TagTypeID INT DEFAULT 0,
  TagLong INT DEFAULT 0,
  DbName NVARCHAR(50) DEFAULT '',
  变量类型 NVARCHAR(50) DEFAULT '',
  变量地址 NVARCHAR(50) DEFAULT '',
  变量其它 NVARCHAR(50) DEFAULT '',
  演示偏移 NVARCHAR(50) DEFAULT '',
  列位置 INT DEFAULT 0,
  测量位置 NVARCHAR(50) DEFAULT '',
  测量项目 NVARCHAR(50) DEFAULT '',
  测量单位 NVARCHAR(50) DEFAULT '',
  变量类型代码 INT,
  变量类型名称 NVARCHAR(50) DEFAULT '',
  机体类型 NVARCHAR(50) DEFAULT '',
  线体类型 NVARCHAR(50) DEFAULT '',
  TagAdr NVARCHAR(50),
  TagAdrDemo NVARCHAR(50) DEFAULT '',
  是否启用 INT DEFAULT 1,
  监控组 NVARCHAR(50) DEFAULT '',
  监控时间间隔 INT DEFAULT 0,
  OpcServer_OPNAME NVARCHAR(10) DEFAULT '',
  变量特点 INT DEFAULT 0,
  是否监控 INT DEFAULT 0,
  变量排序 INT DEFAULT 0,
  工序能力 NVARCHAR(50) DEFAULT '',
  监控属性代码 NVARCHAR(10) DEFAULT '1',
  测量位置短 NVARCHAR(50) DEFAULT '',
  上限值 NVARCHAR(50) DEFAULT '',
  下限值 NVARCHAR(50) DEFAULT '',
  理论值 NVARCHAR(50) DEFAULT '',
  IsGoodBad NVARCHAR(10) DEFAULT '',
  IsSaveToSql INT DEFAULT 0,
  IsWebSocket INT DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS MES_计划BOM_发动机型号代码 (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  发动机机型代码 INT,
  发动机型号 NVARCHAR(50)
) DEFAULT CHARSET=utf8mb4;

-- 工位装配零件 BOM：扫码验证的物料、螺栓拧紧参数、PLC 配方（主线设备操作类型、拧紧程序号、传递数量）
CREATE TABLE IF NOT EXISTS MES_计划BOM_工位装配零件 (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  工位号 NVARCHAR(50),
  发动机型号 NVARCHAR(50),
  序号 INT DEFAULT 0,
  零件号 NVARCHAR(50) DEFAULT '',
  零件名称 NVARCHAR(100) DEFAULT '',
  数量 INT DEFAULT 1,
  是否扫码验证 INT DEFAULT 0,
  设计参数 NVARCHAR(50) DEFAULT '',
  主线设备操作类型 INT DEFAULT 0,
  拧紧程序号 INT DEFAULT 0,
  传递数量 INT DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS 电子看板_装配零件_临时表 (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  工位号 NVARCHAR(50),
  发动机型号 NVARCHAR(50),
  零件号 NVARCHAR(50),
  零件名称 NVARCHAR(100),
  数量 INT,
  是否验证 INT DEFAULT 0,
  条码 NVARCHAR(100) DEFAULT ''
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS MES_装配数据_零部件追溯 (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  工位号 NVARCHAR(50), 发动机号 NVARCHAR(50), 订单号 NVARCHAR(50), 发动机型号 NVARCHAR(500), 合格标志 INT,
  物料条码 NVARCHAR(1000) DEFAULT '',
  时间 DATETIME DEFAULT CURRENT_TIMESTAMP
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS 物料拉动_发动机号状态 (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  工位号 NVARCHAR(50), 发动机号 NVARCHAR(50), 发动机型号 NVARCHAR(500),
  时间 DATETIME DEFAULT CURRENT_TIMESTAMP
) DEFAULT CHARSET=utf8mb4;

DELIMITER //
CREATE OR REPLACE PROCEDURE MES_基本变量_原始数据_根据工位号查询(IN 工位号 NVARCHAR(50))
BEGIN
  SELECT t.TagID, t.工位号, t.测量项目, t.测量位置, t.变量类型代码, t.TagAdr FROM MES_基本变量_原始数据 t
   WHERE t.是否启用 = 1 AND (IFNULL(工位号, '') = '' OR t.工位号 = 工位号) ORDER BY t.TagID;
END//

-- 工位当前机型的待验证物料（按 MOBY 中的发动机型号刷新）
CREATE OR REPLACE PROCEDURE 电子看板_装配零件_临时表_增加(IN 工位号 NVARCHAR(50))
BEGIN
  DELETE FROM 电子看板_装配零件_临时表 WHERE 电子看板_装配零件_临时表.工位号 = 工位号;
  INSERT INTO 电子看板_装配零件_临时表 (工位号, 发动机型号, 零件号, 零件名称, 数量)
  SELECT b.工位号, b.发动机型号, b.零件号, b.零件名称, b.数量 FROM MES_计划BOM_工位装配零件 b
    JOIN 北汽福田工位状态监控MOBY m ON m.工位号 = b.工位号 AND m.发动机型号 = b.发动机型号
   WHERE b.工位号 = 工位号 AND b.是否扫码验证 = 1 ORDER BY b.序号;
END//

CREATE OR REPLACE PROCEDURE 电子看板_装配零件_临时表_增加_北汽(IN 工位号 NVARCHAR(50))
BEGIN
  CALL 电子看板_装配零件_临时表_增加(工位号);
END//

CREATE OR REPLACE PROCEDURE 电子看板_装配零件_临时表_查询(IN 工位号 NVARCHAR(50), IN 产品型号代码 INT, IN 发动机型号 NVARCHAR(50))
BEGIN
  SELECT t.零件号, t.零件名称, t.数量, t.是否验证, t.条码 FROM 电子看板_装配零件_临时表 t WHERE t.工位号 = 工位号 ORDER BY t.ID;
END//

CREATE OR REPLACE PROCEDURE 电子看板_装配零件_临时表_是否可以工作(IN 工位号 NVARCHAR(50), OUT 是否可以工作 INT)
BEGIN
  SET 是否可以工作 = IF(EXISTS (SELECT 1 FROM 电子看板_装配零件_临时表 t WHERE t.工位号 = 工位号 AND t.是否验证 = 0), 0, 1);
END//

-- 物料条码以零件号开头即为该物料
CREATE OR REPLACE PROCEDURE 电子看板_装配零件_临时表_条码验证(IN 工位号 NVARCHAR(50), IN 条码 NVARCHAR(100), OUT 是否合格 INT)
BEGIN
  DECLARE rowId INT DEFAULT NULL;
  SELECT t.ID INTO rowId FROM 电子看板_装配零件_临时表 t
   WHERE t.工位号 = 工位号 AND t.是否验证 = 0 AND t.零件号 <> '' AND 条码 LIKE CONCAT(t.零件号, '%') ORDER BY t.ID LIMIT 1;
  IF rowId IS NULL THEN
    SET 是否合格 = 0;
  ELSE
    UPDATE 电子看板_装配零件_临时表 t SET t.是否验证 = 1, t.条码 = 条码 WHERE t.ID = rowId;
    SET 是否合格 = 1;
  END IF;
END//

CREATE OR REPLACE PROCEDURE MES_装配数据_零部件追溯_增加(IN 工位号 NVARCHAR(50), IN 合格标志 INT)
BEGIN
  INSERT INTO MES_装配数据_零部件追溯 (工位号, 发动机号, 订单号, 发动机型号, 合格标志, 物料条码)
  SELECT m.工位号, m.变速器序列号, m.订单号, m.发动机型号, 合格标志,
         IFNULL((SELECT GROUP_CONCAT(t.条码 SEPARATOR ';') FROM 电子看板_装配零件_临时表 t WHERE t.工位号 = m.工位号 AND t.是否验证 = 1), '')
    FROM 北汽福田工位状态监控MOBY m WHERE m.工位号 = 工位号;
END//

CREATE OR REPLACE PROCEDURE 物料拉动_发动机号状态_增加(IN 工位号 NVARCHAR(50))
BEGIN
  INSERT INTO 物料拉动_发动机号状态 (工位号, 发动机号, 发动机型号)
  SELECT m.工位号, m.变速器序列号, m.发动机型号 FROM 北汽福田工位状态监控MOBY m WHERE m.工位号 = 工位号;
END//

CREATE OR REPLACE PROCEDURE MES_计划BOM_工位装配零件_螺栓拧紧_查询(IN 工位号 NVARCHAR(50), IN 发动机型号 NVARCHAR(50))
BEGIN
  SELECT b.数量, b.零件名称, b.设计参数, b.主线设备操作类型 FROM MES_计划BOM_工位装配零件 b
   WHERE b.工位号 = 工位号 AND b.发动机型号 = 发动机型号 AND b.主线设备操作类型 > 0 ORDER BY b.序号;
END//
DELIMITER ;
