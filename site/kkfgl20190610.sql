-- 食堂库房管理系统 database: the eight tables in the order the code inserts their columns, and the rows it needs to start.
CREATE DATABASE IF NOT EXISTS kkfgl20190610 DEFAULT CHARACTER SET utf8;
USE kkfgl20190610;

CREATE TABLE ta01yhmd (id INT AUTO_INCREMENT PRIMARY KEY, fiyhlx INT, fvyhgh VARCHAR(50), fvyhmm VARCHAR(50), fvyhxm VARCHAR(50),
  fvyhsj VARCHAR(50), fvyhyx VARCHAR(100), ftdlsj DATETIME, fizrst INT, fisize INT, fvyhsm VARCHAR(255), fbsfky BIT(1)) ENGINE=InnoDB DEFAULT CHARSET=utf8;
CREATE TABLE ta02xtpz (id INT AUTO_INCREMENT PRIMARY KEY, fidhsx INT, fitsts INT, fvtzxx TEXT) ENGINE=InnoDB DEFAULT CHARSET=utf8;
CREATE TABLE ta03rzjl (id INT AUTO_INCREMENT PRIMARY KEY, firyid INT, fdydsj DATETIME, fvczsm TEXT, fvdlip VARCHAR(50)) ENGINE=InnoDB DEFAULT CHARSET=utf8;
CREATE TABLE ta04stsz (id INT AUTO_INCREMENT PRIMARY KEY, fvstmc VARCHAR(100), fvcode VARCHAR(50), fiplsx INT) ENGINE=InnoDB DEFAULT CHARSET=utf8;
CREATE TABLE ta05hplb (id INT AUTO_INCREMENT PRIMARY KEY, fvhpmc VARCHAR(100), fvcode VARCHAR(50), fvhplb VARCHAR(50), fvghsm VARCHAR(100),
  fvscsm VARCHAR(100), fvdwmc VARCHAR(20), fikcsx INT, fikcxx INT, fishid INT, fvszda VARCHAR(100), ftjhsj DATETIME, fvbzsm VARCHAR(255)) ENGINE=InnoDB DEFAULT CHARSET=utf8;
CREATE TABLE ta06rklb (id INT AUTO_INCREMENT PRIMARY KEY, fihpid INT, fvrkbm VARCHAR(30), ftyxrq DATE, firkid INT, firksl INT,
  fdjhjz DECIMAL(12,2), fvbzsm VARCHAR(255)) ENGINE=InnoDB DEFAULT CHARSET=utf8;
CREATE TABLE ta07kclb (id INT AUTO_INCREMENT PRIMARY KEY, fihpid INT, fvrkbm VARCHAR(30), ftyxrq DATE, firkid INT, fikcsl INT,
  fdkcjz DECIMAL(12,2), fvbzsm VARCHAR(255)) ENGINE=InnoDB DEFAULT CHARSET=utf8;
CREATE TABLE ta08cklb (id INT AUTO_INCREMENT PRIMARY KEY, fihpid INT, fvrkbm VARCHAR(30), fvckbm VARCHAR(30), fizrst INT, fickid INT,
  ftyxrq DATE, ficklx INT, ficksl INT, fdckdj DECIMAL(12,2), fvbzsm VARCHAR(255)) ENGINE=InnoDB DEFAULT CHARSET=utf8;

-- admin, initial password md5(工号+工号) = md5('adminadmin')
INSERT INTO ta01yhmd VALUES (NULL, 0, 'admin', MD5('adminadmin'), '管理员', '13800000000', 'admin@school.edu', NOW(), 0, 12, '系统管理员', b'1');
INSERT INTO ta02xtpz VALUES (1, 1, 1, '欢迎使用食堂库房管理系统');
INSERT INTO ta04stsz VALUES (1, '上退货', 'sth', 1), (2, '报损', 'bs', 2);
