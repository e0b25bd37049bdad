-- The mail log that DataRepository.MailLog_Save writes, one row per recipient of each mail.
CREATE TABLE logMails (
    Id BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    DateTime DATETIME NOT NULL,
    Reason NVARCHAR(500) NOT NULL,
    ToAddress NVARCHAR(500) NOT NULL,
    Subject NVARCHAR(500) NOT NULL,
    Body NVARCHAR(MAX) NOT NULL,
    Sent BIT NOT NULL,
    ErrorMessage NVARCHAR(MAX) NULL
);
