-- MES 基础表与存储过程（MariaDB，替代 SQL Server 的 MES 库）
SET NAMES utf8mb4;

-- 变量类型代码（信号名称与代码）
CREATE TABLE IF NOT EXISTS MES_基本变量变量类型代码 (
  序号 INT AUTO_INCREMENT PRIMARY KEY,
  变量类型 NVARCHAR(50),
  TagTypeDataType NVARCHAR(50),
  TagName NVARCHAR(100),
  变量类型代码 INT,
  TagTypeChange NVARCHAR(100),
  MesTagTypeChange NVARCHAR(100),
  WebTagTypeChange NVARCHAR(100),
  信号点名称 NVARCHAR(100),
  变量类型名称 NVARCHAR(100)
) DEFAULT CHARSET=utf8mb4;

-- 工位与名称
CREATE TABLE IF NOT EXISTS MES_计划BOM_工位与名称 (
  工位号 NVARCHAR(50) PRIMARY KEY,
  工位名称 NVARCHAR(100),
  工步属性 NVARCHAR(50),
  返修工位号 NVARCHAR(50),
  指南工位号 NVARCHAR(50),
  是否监控 INT DEFAULT 1,
  监控属性代码 NVARCHAR(10) DEFAULT '1',
  是否通过监控系统保存数据 INT DEFAULT 1,
  目标循环时间 INT DEFAULT 0,
  线体类型 NVARCHAR(50) DEFAULT '',
  是否有工位计算机 INT DEFAULT 1,
  工位上下线类型 INT DEFAULT 0,
  大屏幕代码 INT DEFAULT 0,
  大屏幕显示产量端口 INT,
  大屏幕显示Andon大屏幕代码 INT,
  大屏幕显示Andon端口 INT,
  是否有打印机 INT,
  打印机通讯端口 INT,
  在线状态 INT DEFAULT 0,
  是否MES INT DEFAULT 1,
  MesServerCode NVARCHAR(50),
  MesDll NVARCHAR(100)
) DEFAULT CHARSET=utf8mb4;

DELIMITER //
CREATE OR REPLACE PROCEDURE MES_计划BOM_工位与名称_查询应用程序()
BEGIN
  SELECT 工位号, MesServerCode, MesDll FROM MES_计划BOM_工位与名称 WHERE 是否监控 = 1 AND MesDll IS NOT NULL;
END//
DELIMITER ;

-- 工位状态监控 MOBY（PLC 与 MES 服务器之间托盘信息，列名见 bizFacade.MobyTagType）
CREATE TABLE IF NOT EXISTS 北汽福田工位状态监控MOBY (
  工位号 NVARCHAR(50) PRIMARY KEY,
  配方号 NVARCHAR(50) DEFAULT '',
  订单号 NVARCHAR(50) DEFAULT '',
  订单号_MES NVARCHAR(50) DEFAULT '',
  产品型号代码 INT DEFAULT 0,
  变速器序列号 NVARCHAR(50) DEFAULT '',
  发动机型号 NVARCHAR(500) DEFAULT '',
  上台机型 NVARCHAR(500) DEFAULT '',
  机型基本代码 NVARCHAR(50) DEFAULT '',
  基本机型 NVARCHAR(50) DEFAULT '',
  变速器总成号 NVARCHAR(50) DEFAULT '',
  托盘号 NVARCHAR(50) DEFAULT '',
  产品型号代码_MES INT DEFAULT 0,
  变速器序列号_MES NVARCHAR(50) DEFAULT '',
  发动机型号_MES NVARCHAR(50) DEFAULT '',
  到达时间线外工位 NVARCHAR(50) DEFAULT '',
  离开时间线外工位 NVARCHAR(50) DEFAULT '',
  到达时间 NVARCHAR(50) DEFAULT '',
  离开时间 NVARCHAR(50) DEFAULT '',
  持续时间 NVARCHAR(50) DEFAULT '',
  扫描条码 NVARCHAR(100) DEFAULT '',
  工件到位 NVARCHAR(50) DEFAULT '',
  传递机型 NVARCHAR(50) DEFAULT '',
  申请上件 NVARCHAR(50) DEFAULT '',
  允许保存 NVARCHAR(50) DEFAULT '',
  保存完成 NVARCHAR(50) DEFAULT '',
  返修标志 INT DEFAULT 0,
  拆解标志 INT DEFAULT 0,
  拆解返修条码 NVARCHAR(50) DEFAULT ''
) DEFAULT CHARSET=utf8mb4;

-- 过程参数与代码中的参数同名（去掉 @）；过程体内的列一律带表别名，以免与参数混淆
DELIMITER //
CREATE OR REPLACE PROCEDURE 北汽福田工位状态监控MOBY_增加(IN 工位号 NVARCHAR(50), IN 变量类型 NVARCHAR(50), IN 变量值 NVARCHAR(500))
BEGIN
  IF EXISTS (SELECT 1 FROM information_schema.COLUMNS c WHERE c.TABLE_SCHEMA = DATABASE()
             AND c.TABLE_NAME = '北汽福田工位状态监控MOBY' AND c.COLUMN_NAME = 变量类型 AND c.COLUMN_NAME <> '工位号') THEN
    INSERT IGNORE INTO 北汽福田工位状态监控MOBY (工位号) VALUES (工位号);
    IF 变量类型 = '发动机型号' THEN
      UPDATE 北汽福田工位状态监控MOBY m SET m.上台机型 = m.发动机型号 WHERE m.工位号 = 工位号 AND m.发动机型号 <> IFNULL(变量值, '');
    END IF;
    SET @moby_sql = CONCAT('UPDATE 北汽福田工位状态监控MOBY SET `', 变量类型, '` = ? WHERE 工位号 = ?');
    SET @moby_value = 变量值, @moby_op = 工位号;
    PREPARE moby_stmt FROM @moby_sql;
    EXECUTE moby_stmt USING @moby_value, @moby_op;
    DEALLOCATE PREPARE moby_stmt;
  END IF;
END//

CREATE OR REPLACE PROCEDURE 北汽福田工位状态监控MOBY_查询_订单下达用(IN 工位号 NVARCHAR(50), IN 计数类型 INT)
BEGIN
  SELECT m.* FROM 北汽福田工位状态监控MOBY m WHERE m.工位号 = 工位号;
END//

CREATE OR REPLACE PROCEDURE 测量数据工位_监控系统_MOBY_增加(IN 工位号 NVARCHAR(50), IN 订单号 NVARCHAR(50),
  IN 产品型号代码 INT, IN 发动机型号 NVARCHAR(50), IN 发动机号 NVARCHAR(50), IN 托盘号 NVARCHAR(50),
  IN 返修标志 INT, IN 拆解标志 INT, IN 拆解返修条码 NVARCHAR(50))
BEGIN
  INSERT IGNORE INTO 北汽福田工位状态监控MOBY (工位号) VALUES (工位号);
  UPDATE 北汽福田工位状态监控MOBY m
     SET m.上台机型 = IF(m.发动机型号 <> IFNULL(发动机型号, ''), m.发动机型号, m.上台机型),
         m.订单号 = IFNULL(订单号, ''), m.产品型号代码 = IFNULL(产品型号代码, 0), m.发动机型号 = IFNULL(发动机型号, ''),
         m.变速器序列号 = IFNULL(发动机号, ''), m.托盘号 = IFNULL(托盘号, ''), m.返修标志 = IFNULL(返修标志, 0),
         m.拆解标志 = IFNULL(拆解标志, 0), m.拆解返修条码 = IFNULL(拆解返修条码, '')
   WHERE m.工位号 = 工位号;
END//

CREATE OR REPLACE PROCEDURE 测量数据工位_监控系统_MOBY_查询(IN 工位号 NVARCHAR(50), OUT 订单号 NVARCHAR(50),
  OUT 产品型号代码 INT, OUT 发动机型号 NVARCHAR(50), OUT 发动机号 NVARCHAR(50), OUT 托盘号 NVARCHAR(50),
  OUT 拆解标志 INT, OUT 拆解返修条码 NVARCHAR(50))
BEGIN
  SET 订单号 = '', 产品型号代码 = 0, 发动机型号 = '', 发动机号 = '', 托盘号 = '', 拆解标志 = 0, 拆解返修条码 = '';
  SELECT m.订单号, m.产品型号代码, m.发动机型号, m.变速器序列号, m.托盘号, m.拆解标志, m.拆解返修条码
    INTO 订单号, 产品型号代码, 发动机型号, 发动机号, 托盘号, 拆解标志, 拆解返修条码
    FROM 北汽福田工位状态监控MOBY m WHERE m.工位号 = 工位号 LIMIT 1;
END//
DELIMITER ;

-- 弹窗消息
CREATE TABLE IF NOT EXISTS MES界面显示_弹窗消息 (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  工位号 NVARCHAR(50),
  Notice NVARCHAR(500),
  时间 DATETIME DEFAULT CURRENT_TIMESTAMP
) DEFAULT CHARSET=utf8mb4;

DELIMITER //
CREATE OR REPLACE PROCEDURE MES界面显示_弹窗消息_增加(IN 工位号 NVARCHAR(50), IN Notice NVARCHAR(500))
BEGIN
  INSERT INTO MES界面显示_弹窗消息 (工位号, Notice, 时间) VALUES (工位号, Notice, NOW());
END//

CREATE OR REPLACE PROCEDURE MES界面显示_弹窗消息_查询(IN 工位号 NVARCHAR(50))
BEGIN
  SELECT n.工位号, n.Notice, n.时间 FROM MES界面显示_弹窗消息 n WHERE n.工位号 = 工位号 ORDER BY n.ID DESC LIMIT 1;
END//
DELIMITER ;

-- 质量数据：合格索引与合格数据
CREATE TABLE IF NOT EXISTS 测量数据合格索引 (
  Id_tagCF INT AUTO_INCREMENT PRIMARY KEY,
  EngineID NVARCHAR(50),
  TagID_CF INT,
  EngineType NVARCHAR(50),
  EngineTypeID INT,
  工位号 NVARCHAR(50),
  托盘编号 NVARCHAR(50),
  合格标志 INT,
  时间 DATETIME DEFAULT CURRENT_TIMESTAMP
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS 测量数据合格 (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  Id_tagCF INT,
  EngineTypeID INT,
  EngineID NVARCHAR(50),
  TagID INT,
  TagValue NVARCHAR(100),
  IsGoodBad INT,
  IsCheck INT,
  测量位置 NVARCHAR(50),
  测量项目 NVARCHAR(50),
  理论值 NVARCHAR(50),
  上限值 NVARCHAR(50),
  下限值 NVARCHAR(50),
  测量单位 NVARCHAR(50)
) DEFAULT CHARSET=utf8mb4;

DELIMITER //
CREATE OR REPLACE PROCEDURE 测量数据合格索引_增加(IN EngineID NVARCHAR(50), IN TagID_CF INT, IN EngineType NVARCHAR(50),
  IN EngineTypeID INT, IN 工位号 NVARCHAR(50), IN 托盘编号 NVARCHAR(50), IN 合格标志 INT, OUT Id_tagCF INT)
BEGIN
  INSERT INTO 测量数据合格索引 (EngineID, TagID_CF, EngineType, EngineTypeID, 工位号, 托盘编号, 合格标志)
  VALUES (EngineID, TagID_CF, EngineType, EngineTypeID, 工位号, 托盘编号, 合格标志);
  SET Id_tagCF = LAST_INSERT_ID();
END//

-- 两种调用：6 个参数（bizFacade）与 13 个参数（保存质量数据）；未传的参数为 NULL
CREATE OR REPLACE PROCEDURE 测量数据合格_增加(IN Id_tagCF INT, IN EngineTypeID INT, IN EngineID NVARCHAR(50),
  IN TagID INT, IN TagValue NVARCHAR(100), IN IsGoodBad INT, IN IsCheck INT, IN 测量位置 NVARCHAR(50),
  IN 测量项目 NVARCHAR(50), IN 理论值 NVARCHAR(50), IN 上限值 NVARCHAR(50), IN 下限值 NVARCHAR(50), IN 测量单位 NVARCHAR(50))
BEGIN
  INSERT INTO 测量数据合格 (Id_tagCF, EngineTypeID, EngineID, TagID, TagValue, IsGoodBad, IsCheck, 测量位置, 测量项目, 理论值, 上限值, 下限值, 测量单位)
  VALUES (Id_tagCF, EngineTypeID, EngineID, TagID, TagValue, IsGoodBad, IsCheck, 测量位置, 测量项目, 理论值, 上限值, 下限值, 测量单位);
END//
DELIMITER ;
