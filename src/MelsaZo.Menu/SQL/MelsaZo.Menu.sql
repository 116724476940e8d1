-- MelsaZo.Menu schema: the tables of MenuContext and the function Fun_GetMenus.
-- Run with sqlcmd against the database of the connection string DefaultContext.
CREATE TABLE [dbo].[SYSTEM_LeftMenu] (
    [ID] nvarchar(40) NOT NULL,
    [SystemCatalogId] nvarchar(40) NOT NULL,
    [Code] nvarchar(40) NOT NULL,
    [Path] nvarchar(max) NULL,
    [MobilePath] nvarchar(max) NULL,
    [Name] nvarchar(max) NULL,
    [PageIndex] int NOT NULL,
    [IsDisplay] bit NOT NULL,
    [MenuLevel] int NOT NULL,
    [ParentMenuId] nvarchar(40) NULL,
    [Icon] nvarchar(max) NULL,
    [IsLeaf] bit NOT NULL,
    [CreateTime] datetime NOT NULL,
    [CreateUser] nvarchar(max) NOT NULL,
    [UpdateTime] datetime NULL,
    [UpdateUser] nvarchar(max) NULL,
    PRIMARY KEY ([ID])
);
GO
CREATE TABLE [dbo].[SYSTEM_LeftMenuView] (
    [ID] nvarchar(128) NOT NULL,
    [Path] nvarchar(max) NULL,
    [MobilePath] nvarchar(max) NULL,
    [Name] nvarchar(max) NULL,
    [PageIndex] int NOT NULL,
    [IsActive] bit NOT NULL,
    [IsLeaf] bit NOT NULL,
    [Icon] nvarchar(max) NULL,
    [Code] nvarchar(max) NULL,
    [DLevel] int NOT NULL,
    [LeftMenuView_ID] nvarchar(128) NULL,
    PRIMARY KEY ([ID])
);
GO
CREATE TABLE [dbo].[SYSTEM_LICENSE] (
    [ID] nvarchar(128) NOT NULL,
    [SystemId] nvarchar(max) NULL,
    [Authorization] nvarchar(max) NULL,
    PRIMARY KEY ([ID])
);
GO
CREATE TABLE [dbo].[SYSTEM_MultiLanguage] (
    [ID] nvarchar(128) NOT NULL,
    PRIMARY KEY ([ID])
);
GO
CREATE TABLE [dbo].[SYSTEM_PermissionType] (
    [ID] nvarchar(128) NOT NULL,
    [SystemCatalogId] nvarchar(max) NOT NULL,
    [PageCode] nvarchar(max) NOT NULL,
    [Name] nvarchar(max) NULL,
    [Position] int NOT NULL,
    [LeftMenuId] nvarchar(40) NOT NULL,
    [CreateTime] datetime NOT NULL,
    [CreateUser] nvarchar(max) NOT NULL,
    [UpdateTime] datetime NULL,
    [UpdateUser] nvarchar(max) NULL,
    PRIMARY KEY ([ID])
);
GO
CREATE TABLE [dbo].[SYSTEM_UserOpPermission] (
    [ID] nvarchar(40) NOT NULL,
    [SystemCatalogId] nvarchar(40) NOT NULL,
    [PageCode] nvarchar(400) NOT NULL,
    [UserId] nvarchar(40) NOT NULL,
    [Permission] int NOT NULL,
    [LeftMenuId] nvarchar(40) NOT NULL,
    [CreateTime] datetime NOT NULL,
    [CreateUser] nvarchar(max) NOT NULL,
    [UpdateTime] datetime NULL,
    [UpdateUser] nvarchar(max) NULL,
    PRIMARY KEY ([ID])
);
GO
-- The user's menus of one system, with the permission of each page.
CREATE FUNCTION [dbo].[Fun_GetMenus](@systemId nvarchar(40), @userId nvarchar(40))
RETURNS TABLE
AS
RETURN (
    SELECT m.[ID] AS [Id], p.[PageCode] AS [Code], m.[Name], m.[ParentMenuId], m.[SystemCatalogId],
        m.[PageIndex], m.[Icon], m.[Path], p.[Permission], m.[IsLeaf]
    FROM [dbo].[SYSTEM_LeftMenu] m
    INNER JOIN [dbo].[SYSTEM_UserOpPermission] p ON p.[LeftMenuId] = m.[ID]
    WHERE m.[SystemCatalogId] = @systemId AND p.[UserId] = @userId
);
GO
