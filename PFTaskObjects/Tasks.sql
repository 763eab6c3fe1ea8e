-- The task database: PFTask keeps each task's XML (ToXmlString) in TaskObject under its TaskName.
create table Tasks (
    TaskName nvarchar(255) not null primary key,
    TaskObject nvarchar(max) not null
)
