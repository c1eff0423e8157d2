-- 工位网页（007 WebFunctionNN）：返修、质量数据、手动打印、分线上总线
SET NAMES utf8mb4;

-- 手动打印（日期与流水号）
CREATE TABLE IF NOT EXISTS 测量数据工位_监控系统_手动打印 (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  工位号 NVARCHAR(50), 年 INT, 月 INT, 日 INT, 流水号 INT,
  时间 DATETIME DEFAULT CURRENT_TIMESTAMP
) DEFAULT CHARSET=utf8mb4;

-- 线首工位发动机号
CREATE TABLE IF NOT EXISTS 电子看板_发动机号_线首工位 (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  工位号 NVARCHAR(50), 发动机号 NVARCHAR(50), 发动机型号 NVARCHAR(50), 产品型号代码 INT DEFAULT 0,
  订单号 NVARCHAR(50) DEFAULT '', 托盘号 NVARCHAR(50) DEFAULT '',
  时间 DATETIME DEFAULT CURRENT_TIMESTAMP
) DEFAULT CHARSET=utf8mb4;

-- 返修：各工位返修状态、返修上线点的基础配置、每台发动机的返修路径记录
CREATE TABLE IF NOT EXISTS 测量数据_返修工位 (
  工位号 NVARCHAR(50) PRIMARY KEY, 返修状态 NVARCHAR(10)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS 返修上线_返修工位_返修上线点及返修路径_基础配置 (
  工位号 NVARCHAR(50) PRIMARY KEY, 待返修工位 NVARCHAR(500), 返修路径数目 INT DEFAULT 1
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS 返修上线_返修工位及返修路径 (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  总成编号 NVARCHAR(50), 返修状态 NVARCHAR(1000), 返修路径 INT, 发动机型号 NVARCHAR(50), 返修上线点 NVARCHAR(50),
  时间 DATETIME DEFAULT CURRENT_TIMESTAMP
) DEFAULT CHARSET=utf8mb4;

-- 分线（轴系线）与总线的总成编号配对、轴系追踪号排队
CREATE TABLE IF NOT EXISTS 分线上总线_总成编号匹配 (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  总装线总成编号 NVARCHAR(50), 总装线托盘号 INT, 轴系线总成编号 NVARCHAR(50), 轴系线托盘号 INT,
  时间 DATETIME DEFAULT CURRENT_TIMESTAMP
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS 轴承外圈轴系追踪号排队 (
  序号 INT AUTO_INCREMENT PRIMARY KEY, 追踪号 NVARCHAR(50), 时间 DATETIME DEFAULT CURRENT_TIMESTAMP
) DEFAULT CHARSET=utf8mb4;

DELIMITER //
CREATE OR REPLACE PROCEDURE 测量数据工位_监控系统_手动打印_增加(IN 工位号 NVARCHAR(50), IN 年 INT, IN 月 INT, IN 日 INT, IN 流水号 INT)
BEGIN
  INSERT INTO 测量数据工位_监控系统_手动打印 (工位号, 年, 月, 日, 流水号) VALUES (工位号, 年, 月, 日, 流水号);
END//

CREATE OR REPLACE PROCEDURE 电子看板_发动机号_线首工位_查询_根据发动机号(IN 发动机号 NVARCHAR(50), IN 工位号 NVARCHAR(50))
BEGIN
  SELECT e.工位号, e.发动机号, e.发动机型号, e.产品型号代码, e.订单号, e.托盘号 FROM 电子看板_发动机号_线首工位 e
   WHERE e.发动机号 = 发动机号 ORDER BY e.ID DESC LIMIT 1;
END//

CREATE OR REPLACE PROCEDURE 测量数据_返修工位_工位状态_修改(IN 工位号 NVARCHAR(50), IN 返修状态 NVARCHAR(10))
BEGIN
  REPLACE INTO 测量数据_返修工位 (工位号, 返修状态) VALUES (工位号, 返修状态);
END//

CREATE OR REPLACE PROCEDURE 返修上线_返修工位及返修路径_增加(IN 总成编号 NVARCHAR(50), IN 返修状态 NVARCHAR(1000),
  IN 返修路径 INT, IN 发动机型号 NVARCHAR(50), IN 返修上线点 NVARCHAR(50))
BEGIN
  INSERT INTO 返修上线_返修工位及返修路径 (总成编号, 返修状态, 返修路径, 发动机型号, 返修上线点)
  VALUES (总成编号, 返修状态, 返修路径, 发动机型号, 返修上线点);
END//

CREATE OR REPLACE PROCEDURE 返修上线_返修工位_返修上线点及返修路径_基础配置_查询(IN 工位号 NVARCHAR(50))
BEGIN
  SELECT c.工位号, c.待返修工位, c.返修路径数目 FROM 返修上线_返修工位_返修上线点及返修路径_基础配置 c WHERE c.工位号 = 工位号;
END//

-- 返修字符串：该发动机在该返修上线点最近一次保存的各工位状态（工位^状态|…| 取状态，以 ^ 连接）
CREATE OR REPLACE PROCEDURE 返修上线_返修工位及返修路径_是否工作判断(IN 返修上线点 NVARCHAR(50), IN 发动机号 NVARCHAR(50))
BEGIN
  SELECT TRIM(BOTH '^' FROM REPLACE(REGEXP_REPLACE(r.返修状态, '[^|^]*\\^', ''), '|', '^')) AS 返修字符串
    FROM 返修上线_返修工位及返修路径 r
   WHERE r.返修上线点 = 返修上线点 AND r.总成编号 = 发动机号 ORDER BY r.ID DESC LIMIT 1;
END//

CREATE OR REPLACE PROCEDURE 返修上线_返修工位及返修路径_最近数据_查询(IN 返修上线点 NVARCHAR(50))
BEGIN
  SELECT r.总成编号, r.返修状态 AS 返修工位, r.返修路径, r.发动机型号 FROM 返修上线_返修工位及返修路径 r
   WHERE r.返修上线点 = 返修上线点 ORDER BY r.ID DESC LIMIT 1;
END//

-- 质量数据：发动机在各工位的合格情况（OK/NOK），及某工位的测量数据
CREATE OR REPLACE PROCEDURE 显示测量数据_工位号_根据发动机型号_查询(IN 工位号 NVARCHAR(50), IN 发动机号 NVARCHAR(50))
BEGIN
  SELECT i.工位号, CASE WHEN MIN(i.合格标志) = 1 THEN 'OK' ELSE 'NOK' END AS 合格标志
    FROM 测量数据合格索引 i WHERE i.EngineID = 发动机号 GROUP BY i.工位号 ORDER BY i.工位号;
END//

CREATE OR REPLACE PROCEDURE 显示测量数据_根据_工位号_发动机型号_查询(IN 工位号 NVARCHAR(50), IN 发动机号 NVARCHAR(50))
BEGIN
  SELECT i.工位号, d.TagID, d.测量项目, d.测量位置, d.TagValue AS 测量值, d.理论值, d.上限值, d.下限值, d.测量单位,
         CASE WHEN d.IsGoodBad = 1 THEN 'OK' ELSE 'NOK' END AS 合格标志
    FROM 测量数据合格 d JOIN 测量数据合格索引 i ON i.Id_tagCF = d.Id_tagCF
   WHERE i.工位号 = 工位号 AND i.EngineID = 发动机号 ORDER BY d.ID;
END//

CREATE OR REPLACE PROCEDURE 分线上总线_分线托盘号总成编号_根据总线总成编号_查询(IN 总装线总成编号 NVARCHAR(50),
  OUT 轴系线总成编号 NVARCHAR(50), OUT 轴系线托盘号 INT)
BEGIN
  SET 轴系线总成编号 = '', 轴系线托盘号 = 0;
  SELECT m.轴系线总成编号, m.轴系线托盘号 INTO 轴系线总成编号, 轴系线托盘号 FROM 分线上总线_总成编号匹配 m
   WHERE m.总装线总成编号 = 总装线总成编号 ORDER BY m.ID DESC LIMIT 1;
END//

CREATE OR REPLACE PROCEDURE 分线上总线_总装线托盘号总成编号_根据轴系线总成编号_查询(IN 轴系线总成编号 NVARCHAR(50),
  OUT 总装线总成编号 NVARCHAR(50), OUT 总装线托盘号 INT)
BEGIN
  SET 总装线总成编号 = '', 总装线托盘号 = 0;
  SELECT m.总装线总成编号, m.总装线托盘号 INTO 总装线总成编号, 总装线托盘号 FROM 分线上总线_总成编号匹配 m
   WHERE m.轴系线总成编号 = 轴系线总成编号 ORDER BY m.ID DESC LIMIT 1;
END//

CREATE OR REPLACE PROCEDURE 轴承外圈轴系追踪号排队_查询全部()
BEGIN
  SELECT q.序号, q.追踪号, q.时间 FROM 轴承外圈轴系追踪号排队 q ORDER BY q.序号;
END//

CREATE OR REPLACE PROCEDURE 轴承外圈轴系总成号与总线总成号匹配列表_查询全部()
BEGIN
  SELECT m.轴系线总成编号, m.轴系线托盘号, m.总装线总成编号, m.总装线托盘号, m.时间 FROM 分线上总线_总成编号匹配 m ORDER BY m.ID DESC;
END//
DELIMITER ;
