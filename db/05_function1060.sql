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
  IF 类型 = 1 THEN
    INSERT INTO MES_工位_临时数据 (工位号, 名称, 数值) VALUES (工位号, '条码不合格次数', '1')
      ON DUPLICATE KEY UPDATE 数值 = CAST(数值 AS INT) + 1;
  ELSE
    REPLACE INTO MES_工位_临时数据 (工位号, 名称, 数值) VALUES (工位号, '条码不合格次数', '0');
  END IF;
  SELECT IF(CAST(t.数值 AS INT) >= 3, 1, 0) INTO 是否多次不合格 FROM MES_工位_临时数据 t
   WHERE t.工位号 = 工位号 AND t.名称 = '条码不合格次数';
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

-- 派工订单：选中的订单及其总成号；工位的工作记录（计数编号区分同一总成在工位的不同计数）
CREATE TABLE IF NOT EXISTS 生产计划_派工订单 (
  订单号 NVARCHAR(50) PRIMARY KEY, 机型代码 INT DEFAULT 0, 零件号 NVARCHAR(50) DEFAULT '', 计划数量 INT DEFAULT 0,
  是否选中 INT DEFAULT 0, 下达时间 DATETIME DEFAULT CURRENT_TIMESTAMP
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS 生产计划_派工订单_详细 (
  ID INT AUTO_INCREMENT PRIMARY KEY, 订单号 NVARCHAR(50), 序号 INT DEFAULT 0, 变速箱总成号 NVARCHAR(50),
  线首是否完成工作 INT DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS 生产计划_工作记录 (
  ID INT AUTO_INCREMENT PRIMARY KEY, 工位号 NVARCHAR(50), 总成号 NVARCHAR(50), 订单号 NVARCHAR(50), 计数编号 INT DEFAULT 0,
  时间 DATETIME DEFAULT CURRENT_TIMESTAMP
) DEFAULT CHARSET=utf8mb4;

-- 机型的左右置（1 为需跳转 2-1）
CREATE TABLE IF NOT EXISTS 北汽福田BOM_左右置 (
  机型 NVARCHAR(50) PRIMARY KEY, 左右置 INT DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

-- 总成在各工位的上线记录（同一总成在同一工位只上线一次）
CREATE TABLE IF NOT EXISTS 北汽福田变速器序列号总线上线 (
  变速器序列号 NVARCHAR(50), 工位号 NVARCHAR(50), 基本型号代码 INT, 基本型号 NVARCHAR(50),
  时间 DATETIME DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (变速器序列号, 工位号)
) DEFAULT CHARSET=utf8mb4;

-- 工位在线状态（进站、离站、合格）
CREATE TABLE IF NOT EXISTS 测量数据发动机在线状态 (
  ID INT AUTO_INCREMENT PRIMARY KEY, 工位号 NVARCHAR(50), 发动机号 NVARCHAR(50), 托盘号 NVARCHAR(50),
  到达时间 DATETIME, 离开时间 DATETIME, 在线时间 INT, 目标时间 INT, 线体类型 NVARCHAR(50), 是否合格 NVARCHAR(10),
  工位上下线类型 INT, 时间 DATETIME DEFAULT CURRENT_TIMESTAMP
) DEFAULT CHARSET=utf8mb4;

-- 不合格放行记录
CREATE TABLE IF NOT EXISTS 电子看板_发动机号_不合格放行 (
  ID INT AUTO_INCREMENT PRIMARY KEY, 工位号 NVARCHAR(50), 发动机号 NVARCHAR(50), 操作者编号 NVARCHAR(50), 不合格原因 NVARCHAR(200),
  时间 DATETIME DEFAULT CURRENT_TIMESTAMP
) DEFAULT CHARSET=utf8mb4;

-- 工位工艺内容与产品图片
CREATE TABLE IF NOT EXISTS 电子看板_工序内容 (
  ID INT AUTO_INCREMENT PRIMARY KEY, 工位号 NVARCHAR(50), 产品型号代码 INT, 序号 INT, 工序内容 NVARCHAR(500)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS 电子看板_工位名称与产品型号产品图片 (
  工位号 NVARCHAR(50), 产品型号代码 NVARCHAR(50), 产品图片 LONGBLOB, PRIMARY KEY (工位号, 产品型号代码)
) DEFAULT CHARSET=utf8mb4;

DELIMITER //
-- 选中订单中本工位（按计数编号）尚未工作的第一个总成
CREATE OR REPLACE PROCEDURE 生产计划_派工订单_详细_工作总成信息_查询(IN 工位号 NVARCHAR(50), IN 计数编号 INT)
BEGIN
  SELECT d.订单号, o.机型代码, o.零件号, d.变速箱总成号, d.线首是否完成工作 FROM 生产计划_派工订单_详细 d
    JOIN 生产计划_派工订单 o ON o.订单号 = d.订单号
   WHERE o.是否选中 = 1 AND NOT EXISTS (SELECT 1 FROM 生产计划_工作记录 w
         WHERE w.工位号 = 工位号 AND w.总成号 = d.变速箱总成号 AND w.计数编号 = IFNULL(计数编号, 0))
   ORDER BY o.下达时间, d.序号 LIMIT 1;
END//

CREATE OR REPLACE PROCEDURE 生产计划_工作记录_增加(IN 工位号 NVARCHAR(50), IN 总成号 NVARCHAR(50), IN 订单号 NVARCHAR(50), IN 计数编号 INT)
BEGIN
  INSERT INTO 生产计划_工作记录 (工位号, 总成号, 订单号, 计数编号) VALUES (工位号, 总成号, 订单号, IFNULL(计数编号, 0));
END//

CREATE OR REPLACE PROCEDURE 北汽福田BOM_左右置_查询(IN 机型 NVARCHAR(50))
BEGIN
  SELECT IFNULL(MAX(b.左右置), 0) AS result FROM 北汽福田BOM_左右置 b WHERE b.机型 = 机型;
END//

CREATE OR REPLACE PROCEDURE 北汽福田变速器序列号总线上线_增加(IN 变速器序列号 NVARCHAR(50), IN 基本型号代码 INT, IN 基本型号 NVARCHAR(50), IN 工位号 NVARCHAR(50))
BEGIN
  INSERT INTO 北汽福田变速器序列号总线上线 (变速器序列号, 工位号, 基本型号代码, 基本型号) VALUES (变速器序列号, 工位号, 基本型号代码, 基本型号);
END//

-- 两种调用：3 个参数（bizFacade）与 8 个参数（保存数据）；未传的参数为 NULL
CREATE OR REPLACE PROCEDURE 测量数据发动机在线状态_增加数据(IN 工位号 NVARCHAR(50), IN 是否合格 NVARCHAR(10), IN 托盘号 NVARCHAR(50),
  IN 到达时间 DATETIME, IN 离开时间 DATETIME, IN 在线时间 INT, IN 目标时间 INT, IN 线体类型 NVARCHAR(50), IN 工位上下线类型 INT)
BEGIN
  INSERT INTO 测量数据发动机在线状态 (工位号, 发动机号, 托盘号, 到达时间, 离开时间, 在线时间, 目标时间, 线体类型, 是否合格, 工位上下线类型)
  SELECT 工位号, (SELECT m.变速器序列号 FROM 北汽福田工位状态监控MOBY m WHERE m.工位号 = 工位号), 托盘号,
         IFNULL(到达时间, NOW()), IFNULL(离开时间, NOW()), 在线时间, 目标时间, 线体类型, 是否合格, 工位上下线类型;
END//

-- 当日产量与平均节拍（秒）
CREATE OR REPLACE PROCEDURE 基本数据_工作日历_班次产量查询_北汽(IN 工位号 NVARCHAR(50), OUT 在线产量 BIGINT, OUT 在线节拍 BIGINT)
BEGIN
  SELECT COUNT(*), IFNULL(TIMESTAMPDIFF(SECOND, MIN(s.时间), MAX(s.时间)) DIV NULLIF(COUNT(*) - 1, 0), 0)
    INTO 在线产量, 在线节拍 FROM 测量数据发动机在线状态 s WHERE s.工位号 = 工位号 AND s.时间 >= CURDATE();
END//

CREATE OR REPLACE PROCEDURE 基本数据_工作日历_班次产量查询_New(IN 工位号 NVARCHAR(50), OUT 在线产量 BIGINT, OUT 在线节拍 BIGINT)
BEGIN
  CALL 基本数据_工作日历_班次产量查询_北汽(工位号, 在线产量, 在线节拍);
END//

CREATE OR REPLACE PROCEDURE 电子看板_发动机号_不合格放行_增加(IN 工位号 NVARCHAR(50), IN 发动机号 NVARCHAR(50), IN 操作者编号 NVARCHAR(50), IN 不合格原因 NVARCHAR(200))
BEGIN
  INSERT INTO 电子看板_发动机号_不合格放行 (工位号, 发动机号, 操作者编号, 不合格原因) VALUES (工位号, 发动机号, 操作者编号, 不合格原因);
END//

CREATE OR REPLACE PROCEDURE 电子看板_发动机号_不合格放行_删除(IN 工位号 NVARCHAR(50), IN 发动机号 NVARCHAR(50))
BEGIN
  DELETE FROM 电子看板_发动机号_不合格放行 WHERE 电子看板_发动机号_不合格放行.工位号 = 工位号 AND 电子看板_发动机号_不合格放行.发动机号 = 发动机号;
END//

CREATE OR REPLACE PROCEDURE MES_计划BOM_工位与名称_更新_在线状态(IN 工位号 NVARCHAR(50), IN 在线状态 NVARCHAR(10))
BEGIN
  UPDATE MES_计划BOM_工位与名称 s SET s.在线状态 = 在线状态 WHERE s.工位号 = 工位号;
END//

CREATE OR REPLACE PROCEDURE 电子看板_工序内容_查询(IN 工位号 NVARCHAR(50), IN 产品型号代码 INT, IN 发动机型号 NVARCHAR(50))
BEGIN
  SELECT p.序号, p.工序内容 FROM 电子看板_工序内容 p WHERE p.工位号 = 工位号 AND p.产品型号代码 = 产品型号代码 ORDER BY p.序号;
END//

CREATE OR REPLACE PROCEDURE 电子看板_工位名称与产品型号产品图片_查询(IN 工位号 NVARCHAR(50), IN 产品型号代码 NVARCHAR(50))
BEGIN
  SELECT p.产品图片 FROM 电子看板_工位名称与产品型号产品图片 p WHERE p.工位号 = 工位号 AND p.产品型号代码 = 产品型号代码;
END//
DELIMITER ;
