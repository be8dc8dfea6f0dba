namespace MSSqlServerBackup.Resources
{
	/// <summary>
	/// User-facing messages of the database backup exceptions. Those with placeholders are used
	/// through string.Format.
	/// </summary>
	public static class Resource
	{
		public static string SQL_MissingFullBackupMessage => "Brak pełnej kopii zapasowej bazy danych.";
		public static string SQL_OutOfTempSpaceMessage => "Brak miejsca w katalogu tymczasowym na kopię zapasową bazy danych.";
		public static string SQL_TaskNotFound => "Nie znaleziono zadania kopii zapasowej {0}. {1}";
		public static string DatabaseAlreadyExistsInfo => "Baza danych o tej nazwie już istnieje.";
		public static string DiffFileNotApplicableInfo => "Podanej kopii różnicowej nie można zastosować do tej bazy danych.";
		public static string ServerConnectionFailedInfo => "Nie udało się połączyć z serwerem bazy danych.";
		public static string WrongBackupFileTypeInfo => "Nieprawidłowy typ pliku kopii zapasowej.";
		public static string LackOfPermissionsInfo => "Brak uprawnień do wykonania operacji na bazie danych.";
		public static string BackupFileVerificationFailedInfo => "Weryfikacja pliku kopii zapasowej nie powiodła się.";
		public static string BackupVersionNotCompatibleInfo => "Wersja kopii zapasowej ({0}) nie jest zgodna z wersją serwera ({1}).";
		public static string IncompatibleFamilyInfo => "Pliki kopii zapasowej nie należą do tej samej rodziny.";
		public static string NoPrivilagesToOpenFileInfo => "Brak uprawnień do otwarcia pliku kopii zapasowej.";
		public static string ZipFileDecompressErrorInfo => "Nie udało się rozpakować pliku kopii zapasowej.";
		public static string TransferStoppedInfo => "Transfer został zatrzymany.";
	}
}
