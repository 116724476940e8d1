-- Example data: a licence for system SYS1, the menus of SYS1 and SYS2, and two users' permissions.
INSERT INTO [dbo].[SYSTEM_LICENSE] ([ID], [SystemId], [Authorization])
VALUES ('L1', 'SYS1', '{"CpuId":"CPU0","HardDiskId":"DISK0","ExpireTime":"2026-12-01T00:00:00","BufferDays":30}');
GO
INSERT INTO [dbo].[SYSTEM_LeftMenu] ([ID], [SystemCatalogId], [Code], [Path], [Name], [PageIndex], [IsDisplay], [MenuLevel], [ParentMenuId], [IsLeaf], [CreateTime], [CreateUser])
VALUES ('M1', 'SYS1', 'Order', '/Order', 'Orders', 2, 1, 1, NULL, 1, '2026-01-01', 'admin'),
       ('M2', 'SYS1', 'Report', '/Report', 'Reports', 1, 1, 1, NULL, 1, '2026-01-01', 'admin'),
       ('M3', 'SYS2', 'Stock', '/Stock', 'Stock', 1, 1, 1, NULL, 1, '2026-01-01', 'admin');
GO
INSERT INTO [dbo].[SYSTEM_UserOpPermission] ([ID], [SystemCatalogId], [PageCode], [UserId], [Permission], [LeftMenuId], [CreateTime], [CreateUser])
VALUES ('P1', 'SYS1', 'Order.Index', 'alice', 15, 'M1', '2026-01-01', 'admin'),
       ('P2', 'SYS1', 'Report.Index', 'alice', 513, 'M2', '2026-01-01', 'admin'),
       ('P3', 'SYS2', 'Stock.Index', 'alice', 1, 'M3', '2026-01-01', 'admin'),
       ('P4', 'SYS1', 'Order.Index', 'bob', 1, 'M1', '2026-01-01', 'admin');
GO
