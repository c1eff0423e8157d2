-- 工位程序 Function1060（019 Fun1060.cs）用到的表与过程
SET NAMES utf8mb4;

-- 工位是否允许工作的提示（提示类型 3 为不允许，提示文本为原因）；无记录时允许
CREATE TABLE IF NOT EXISTS MES_工位_允许工作提示 (
  工位号 NVARCHAR(50) PRIMARY KEY, 提示类型 INT DEFAULT 0, 提示文本 NVARCHAR(200) DEFAULT ''
) DEFAULT CHARSET=utf8mb4;

-- 工位临时数据（登陆状态、非本线工作订单、条码不合格次数 …）
CREATE TABLE IF NOT EXISTS MES_工位_临时数据 (
  工位号 NVARCHAR(50), 名称 NVARCHAR(50), 数值 NVARCHAR(200),
  时间 DATETIME DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP,
  PRIMARY KEY (工位号, 名称)
) DEFAULT CHARSET=utf8mb4;

-- 总成号与前壳等零件条码的绑定
CREATE TABLE IF NOT EXISTS MES_装配数据_总线零件绑定 (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  总成号 NVARCHAR(50), 条码 NVARCHAR(200), 工位号 NVARCHAR(50), 订单号 NVARCHAR(50), 零件号 NVARCHAR(50),
  时间 DATETIME DEFAULT CURRENT_TIMESTAMP
) DEFAULT CHARSET=utf8mb4;

DELIMITER //
CREATE OR REPLACE PROCEDURE MES_工位_允许工作_查询(IN 工位号 NVARCHAR(50))
BEGIN
  SELECT IFNULL(MAX(a.提示类型), 0) AS 提示类型, IFNULL(MAX(a.提示文本), '') AS 提示文本
    FROM MES_工位_允许工作提示 a WHERE a.工位号 = 工位号;
END//

CREATE OR REPLACE PROCEDURE MES_工位_临时数据_查询(IN 工位号 NVARCHAR(50), IN 名称 NVARCHAR(50))
BEGIN
  SELECT t.工位号, t.名称, t.数值 FROM MES_工位_临时数据 t WHERE t.工位号 = 工位号 AND t.名称 = 名称;
END//

CREATE OR REPLACE PROCEDURE MES_工位_临时数据_修改(IN 工位号 NVARCHAR(50), IN 名称 NVARCHAR(50), IN 数值 NVARCHAR(200))
BEGIN
  REPLACE INTO MES_工位_临时数据 (工位号, 名称, 数值) VALUES (工位号, 名称, 数值);
END//

-- 类型 1：不合格次数加一，达到 3 次为多次不合格；类型 2：清零
CREATE OR REPLACE PROCEDURE MES_工位_条码不合格次数_修改(IN 工位号 NVARCHAR(50), IN 类型 INT, OUT 是否多次不合格 INT)
BEGIN
  DECLARE 次数 INT DEFAULT 0;
  IF 类型 = 1 THEN
    SELECT IFNULL(MAX(CAST(t.数值 AS INT)), 0) + 1 INTO 次数 FROM MES_工位_临时数据 t WHERE t.工位号 = 工位号 AND t.名称 = '条码不合格次数';
  END IF;
  REPLACE INTO MES_工位_临时数据 (工位号, 名称, 数值) VALUES (工位号, '条码不合格次数', 次数);
  SET 是否多次不合格 = IF(次数 >= 3, 1, 0);
END//

CREATE OR REPLACE PROCEDURE MES_装配数据_总线零件绑定_增加(IN 总成号 NVARCHAR(50), IN 条码 NVARCHAR(200), IN 工位号 NVARCHAR(50),
  IN 订单号 NVARCHAR(50), IN 零件号 NVARCHAR(50))
BEGIN
  INSERT INTO MES_装配数据_总线零件绑定 (总成号, 条码, 工位号, 订单号, 零件号) VALUES (总成号, 条码, 工位号, 订单号, 零件号);
END//

-- 新机型与工位 MOBY 中的机型不同时，新机型中旧机型没有的物料
CREATE OR REPLACE PROCEDURE MES_计划BOM_工位装配零件_机型切换_查询(IN 工位号 NVARCHAR(50), IN 发动机型号 NVARCHAR(50))
BEGIN
  DECLARE 当前机型 NVARCHAR(500) DEFAULT '';
  SELECT IFNULL(MAX(m.发动机型号), '') INTO 当前机型 FROM 北汽福田工位状态监控MOBY m WHERE m.工位号 = 工位号;
  SELECT b.零件号, b.零件名称, b.数量 FROM MES_计划BOM_工位装配零件 b
   WHERE b.工位号 = 工位号 AND b.发动机型号 = 发动机型号 AND 当前机型 <> 发动机型号
     AND NOT EXISTS (SELECT 1 FROM MES_计划BOM_工位装配零件 o WHERE o.工位号 = b.工位号 AND o.发动机型号 = 当前机型 AND o.零件号 = b.零件号)
   ORDER BY b.序号;
END//

CREATE OR REPLACE PROCEDURE MES_计划BOM_工位装配零件_设备配方_查询(IN 工位号 NVARCHAR(50), IN 发动机型号 NVARCHAR(50))
BEGIN
  SELECT b.序号 AS OP本工位操作顺序号, b.主线设备操作类型, b.拧紧程序号, b.传递数量 FROM MES_计划BOM_工位装配零件 b
   WHERE b.工位号 = 工位号 AND b.发动机型号 = 发动机型号 AND b.主线设备操作类型 > 0 ORDER BY b.序号;
END//
DELIMITER ;
