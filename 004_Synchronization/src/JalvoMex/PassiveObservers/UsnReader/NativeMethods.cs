using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace JalvoMex.PassiveObservers.UsnReader
{
    /// <summary>
    /// P/Invoke declarations and helpers for volume and journal access. The wrappers return a Win32
    /// error code instead of throwing, and callers map that code to exceptions.
    /// </summary>
    static class NativeMethods
    {
        /// <summary>
        /// Kod kontrolki pozwalający na uzyskanie aktualnego stanu kroniki NTFS na wolumenie.
        /// </summary>
        public const Int32 FSCTL_QUERY_USN_JOURNAL = 590068;

        /// <summary>
        /// Kod kontrolki pozwalający na stworzenie kroniki NTFS na wolumenie.
        /// </summary>
        public const Int32 FSCTL_CREATE_USN_JOURNAL = 590055;

        /// <summary>
        /// Kod kontrolki pozwalający na usunięcie kroniki NTFS na wolumenie.
        /// </summary>
        public const Int32 FSCTL_DELETE_USN_JOURNAL = 590072;

        /// <summary>
        /// Kod kontrolki pozwalający na odczyt wpisów kroniki NTFS na wolumenie.
        /// </summary>
        public const Int32 FSCTL_READ_USN_JOURNAL = 590011;

        /// <summary>
        /// Kod błędu - brak błędu podczas wykonywania operacji na wolumenie.
        /// </summary>
        public const Int32 ERROR_SUCCESS = 0;

        /// <summary>
        /// Kod błędu - proces nie posiada uprawnień do wykonania operacji na wolumenie.
        /// </summary>
        public const Int32 ERROR_ACCESS_DENIED = 5;

        /// <summary>
        /// Kod błędu - pliku nie odnaleziono podczas próby dostępu.
        /// </summary>
        public const Int32 ERROR_FILE_NOT_FOUND = 2;

        /// <summary>
        /// Kod błędu - ścieżka dostępu nie została odnaleziona.
        /// </summary>
        public const Int32 ERROR_PATH_NOT_FOUND = 3;

        /// <summary>
        /// Kod błędu - funkcja nie została wykonana, ponieważ nie jest obsługiwana.
        /// </summary>
        public const Int32 ERROR_INVALID_FUNCTION = 1;

        /// <summary>
        /// Kod błędu - podane argumenty nie są prawidłowe.
        /// </summary>
        public const Int32 ERROR_INVALID_PARAMETER = 87;

        /// <summary>
        /// Kod błędu - prawidłowa przy operowaniu na kronice, lecz wystąpił błąd informujący o tym, że kronika nie jest włączona.
        /// </summary>
        public const Int32 ERROR_JOURNAL_NOT_ACTIVE = 1179;

        /// <summary>
        /// Kod błędu - operacja nie powiodła się ponieważ kronika jest usuwana.
        /// </summary>
        public const Int32 ERROR_JOURNAL_DELETE_IN_PROGRESS = 1178;

        /// <summary>
        /// Kod błędu - próba utworzenia uchwytu WindowsAPI do wolumenu nie powiodła się z powodu niepoprawnie
        /// sformułowanej nazwy.
        /// </summary>
        public const Int32 ERROR_INVALID_NAME = 123;

        /// <summary>
        /// Flaga informuje oo tym, aby kapsuła zabezpieczeń (audytu) odwołałą się do uprawnień systemowych, które umożliwią wykonanie funkcji do której się kapsuła odwołuje.
        /// </summary>
        public const UInt32 FILE_OPEN_FOR_BACKUP_INTENT = 0x00004000;

        /// <summary>
        /// Umożliwia otwarcie pliku za pomocą jego referencji bez podania pliku, do którego ona odnosi.
        /// </summary>
        public const UInt32 FILE_OPEN_BY_FILE_ID = 0x00002000;

        /// <summary>
        /// Umożliwia otwarcie istniejącego pliku.
        /// </summary>
        public const UInt32 FILE_OPEN = 0x00000001;

        /// <summary>
        /// Określa, że funkcję należy wykonać za pomocą wskazanego uchwytu, a nazwa jest kodem informacji o pliku.
        /// </summary>
        public const Int32 FILE_NAME_INFORMATION = 9;

        /// <summary>
        /// Poinformowanie funkcji o tym, że nie rozważa wielkości znaków podczas wyszukiwania pliku.
        /// </summary>
        public const UInt32 OBJ_CASE_INSENSITIVE = 0x00000040;

        /// <summary>
        /// Pobiera informację o pliku.
        /// </summary>
        /// <param name="fileHandle">Uchwyt do pliku, dla którego zwrócone będą informacje.</param>
        /// <param name="IoStatusBlock">Struktura przechowująca kod ostatniego błędu lub kod powodzenia operacji oraz informację o co pytano.</param>
        /// <param name="pInfoBlock">Wskaźnik do zmiennej - w postaci struktury - przechowującej informacje o pliku.</param>
        /// <param name="length">Rozmiar bloku informacji.</param>
        /// <param name="fileInformation">Kod klasy informacji, która ma być zwrócona w tym bloku.</param>
        /// <remarks>Metoda ta działa oddzielnie od wszelkiego asynchronizmu.</remarks>
        /// <returns>Kod ostatniego błędu funkcji lub 0, gdy był sukces.</returns>
        [DllImport("ntdll.dll", ExactSpelling = true, SetLastError = true)]
        public static extern int NtQueryInformationFile(IntPtr fileHandle,
                                                        ref IO_STATUS_BLOCK IoStatusBlock,
                                                        IntPtr pInfoBlock,
                                                        uint length,
                                                        int fileInformation);


        /// <summary>
        /// Tworzy lub otwiera plik. Funkcja jest stworzona po to, aby sztucznie stworzyć ścieżkę do pliku, posługując się tylko jego numerem referencyjnym.
        /// </summary>
        /// <param name="handle">Uchwyt do pliku, który zostanie zwrócony po pomyślnieym zakończeniu operacji.</param>
        /// <param name="access">Dostęp do pliku.</param>
        /// <param name="objectAttributes">Przekazanie ścieżki do katalogu, w którym znajduje się plik.</param>
        /// <param name="ioStatus">Informacja o błędach.</param>
        /// <param name="allocSize">Wstępnie zarezrwowana liczba bajtów na plik.</param>
        /// <param name="fileAttributes">Atrybuty pliku.</param>
        /// <param name="share">Ustala ustawienia współdzielenia podczas otwierania pliku.</param>
        /// <param name="createDisposition">Co zrobić w momencie zastania podanej nazwy pliku.</param>
        /// <param name="createOptions">Flagi pozwalające na określenie właściwości otwierania pliku.</param>
        /// <param name="eaBuffer">Nie używane.</param>
        /// <param name="eaLength">Nie używane.</param>
        /// <returns>Zero jeżeli nie wystąpił błąd. W przeciwnym przypadku wartość odmienna od zera.</returns>
        [DllImport("ntdll.dll", ExactSpelling = true, SetLastError = true)]
        public static extern int NtCreateFile(
            out IntPtr handle,
            FileAccess access,
            ref OBJECT_ATTRIBUTES objectAttributes,
            ref IO_STATUS_BLOCK ioStatus,
            ref Int64 allocSize,
            UInt32 fileAttributes,
            FileShare share,
            UInt32 createDisposition,
            UInt32 createOptions,
            IntPtr eaBuffer,
            UInt32 eaLength);

        /// <summary>
        /// Funkcja uruchamia kontrolkę pracującą za pomocą kodów IOControl na urządzeniu bloków.
        /// </summary>
        /// <param name="hDevice">Uchwyt do urządzenia, na którym ma zostać wykonana kontrolka.</param>
        /// <param name="dwIoControlCode">Kod kontrolki.</param>
        /// <param name="lpInBuffer">Wskaźnik do danych wejściowych.</param>
        /// <param name="nInBufferSize">Rozmiar danych wejściowych.</param>
        /// <param name="lpOutBuffer">Wskaźnik do danych wyjściowych.</param>
        /// <param name="nOutBufferSize">Rozmiar danych wyjściowych.</param>
        /// <param name="lpBytesReturned">Jeden z dwóch parametrów zwracających informacje. Zawiera ilość otrzymanych danych.</param>
        /// <param name="lpOverlapped">Nie używa się. Dla bezpieczeństwa podać <see cref="IntPtr.Zero"/>.</param>
        /// <returns>Wartość różna od zera, jeżeli wykonanie kontrolki się powiodło.</returns>
        [DllImport("kernel32.dll", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool DeviceIoControl(
            IntPtr hDevice,
            UInt32 dwIoControlCode,
            IntPtr lpInBuffer,
            UInt32 nInBufferSize,
            IntPtr lpOutBuffer,
            UInt32 nOutBufferSize,
            out UInt32 lpBytesReturned,
            IntPtr lpOverlapped);

        /// <summary>
        /// Otwiera lub tworzy uchwyt dla wskazanego pliku.
        /// </summary>
        /// <param name="lpFileName">Nazwa tworzonego pliku.</param>
        /// <param name="lpSecurityAttributes">Wskaźnik do struktury <see cref="SecurityAttributes"/></param>
        /// <param name="dwCreationDisposition">Określa co należy zrobić najdnajdując pliki o tej samej nazwie.</param>
        /// <param name="dwFlagsAndAttributes">Atrybuty pliku i flagi.</param>
        /// <param name="hTemplateFile">Plik, z którego zostanie skopiowany uchwyt.</param>
        /// <returns>Jeżeli metoda się powiedzie to zwrócony zostanie uchwyt do pliku. W przeciwnym wypadku zostanie zwrócony uchwyt o wartości -1.</returns>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern IntPtr CreateFile(
            string lpFileName,
            FileAccess dwDesiredAccess,
            FileShare dwShareMode,
            IntPtr lpSecurityAttributes,
            CreationDisposition dwCreationDisposition,
            UInt32 dwFlagsAndAttributes,
            IntPtr hTemplateFile);

        /// <summary>
        /// Zamyka uchwyt do pliku.
        /// </summary>
        /// <param name="handle">Uchwyt do zwolnienia.</param>
        /// <returns>W przypadku sukcesu zwracana jest wartość true. W przeciwnym wypadku jest to false.</returns>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool CloseHandle(IntPtr handle);

        /// <summary>
        /// Umożliwia zapisanie w wskazanym obszarze pamięci wartości zero.
        /// </summary>
        /// <param name="dest">Obszar pamięci do zerowania.</param>
        /// <param name="size">Rozmiar obszaru pamięci.</param>
        [DllImport("Kernel32.dll", EntryPoint = "RtlZeroMemory")]
        public static extern void ZeroMemory(
            [In] IntPtr dest,
            [In] IntPtr size);



        /// <summary>
        /// Umożliwia powiększenie wskaźnika o wskazany rozmiar.
        /// </summary>
        /// <param name="currentPointer">Wskaźnik, którego wartość wynikowa zostanie zmodyfikowana.</param>
        /// <param name="type">Typ na podstawie, którego zostanie określony rozmiar o jaki powiększony będzie wskaźnik.</param>
        /// <remarks>Metoda ta nie zwraca nowego wskaźnika wewnątrz siebie. Zwraca on nowy wskaźnik poprzez przekazany jej argument currentPointer.</remarks>
        public static void IncreasePointer(ref IntPtr currentPointer, Type type)
        {
            // Advances by the marshaled size of the type. For example, typeof(UInt64) moves 8
            // bytes, which ReadJournal uses to skip the leading USN in a read buffer.
            currentPointer = new IntPtr(currentPointer.ToInt64() + Marshal.SizeOf(type));
        }

        public static void IncreasePointer(ref IntPtr currentPointer, int size)
        {
            // Raw byte offset. Going through ToInt64 keeps the sum correct for 64-bit addresses.
            currentPointer = new IntPtr(currentPointer.ToInt64() + size);
        }

        /// <summary>
        /// Marshals an optional input struct into native memory, runs the control call, and writes
        /// output straight into a buffer the caller owns and frees. Returns ERROR_SUCCESS or the
        /// last Win32 error.
        /// </summary>
        public static Int32 PerformDeviceIOControl(IntPtr deviceHandle,
            UInt32 controlCode,
            object bufferIn,
            IntPtr bufferOutPtr,
            Int32 bufferOutSize,
            out Int32 receivedBytes)
        {
            receivedBytes = 0;

            IntPtr inBuffer = IntPtr.Zero;
            Int32 inBufferSize = 0;
            try
            {
                // A null input sends a null pointer with size zero, as the journal query does.
                if (bufferIn != null)
                {
                    // Tworzy wskaźnik odzwierciedlający bufor wejściowy w pamięci procesu.
                    inBufferSize = Marshal.SizeOf(bufferIn);
                    inBuffer = Marshal.AllocHGlobal(inBufferSize);
                    // StructureToPtr is asked to free old contents, so the target must hold no
                    // stale pointers. Zeroing guarantees that and also clears padding bytes.
                    NativeMethods.ZeroMemory(inBuffer, new IntPtr(inBufferSize));
                    Marshal.StructureToPtr(bufferIn, inBuffer, true);
                }

                uint returned;
                bool status =
                    NativeMethods.DeviceIoControl(deviceHandle, controlCode, inBuffer, (uint)inBufferSize,
                    bufferOutPtr, (uint)bufferOutSize, out returned, IntPtr.Zero);

                // Copied even on failure, because ReadJournal counts bytes before it checks the
                // status.
                receivedBytes = (int)returned;

                // SetLastError on the import keeps the native error for GetLastWin32Error,
                // whatever managed code runs in between.
                if (!status)
                    return Marshal.GetLastWin32Error();
                else
                    return NativeMethods.ERROR_SUCCESS;
            }
            finally
            {
                // Zwalnia niepotrzebny już uchwyt.
                if (inBuffer != IntPtr.Zero)
                    Marshal.FreeHGlobal(inBuffer);
            }
        }

        /// <summary>
        /// Struct-in, struct-out variant. The runtime type of bufferOut sizes the output buffer,
        /// and bufferOut is replaced by the decoded result. A null bufferOut means no output is
        /// expected.
        /// </summary>
        public static Int32 PerformDeviceIOControl(IntPtr deviceHandle,
            UInt32 controlCode,
            object bufferIn,
            ref object bufferOut)
        {
            IntPtr outBuffer = IntPtr.Zero; //Inicjalizuj wskaźnik bufora wyjściowego na null-a.
            Int32 outBufferSize = 0; //Zakładamy na początku, że funkcja wyjściowa nie będzie potrzebowała miejsca na pracę.
            try
            {
                // Callers pass a boxed empty struct, e.g. new USN_JOURNAL_DATA(), only to give the
                // size and type.
                if (bufferOut != null)
                {
                    outBufferSize = Marshal.SizeOf(bufferOut);
                    outBuffer = Marshal.AllocHGlobal(outBufferSize);
                    // Zeroed so any fields the driver does not fill read as zero.
                    NativeMethods.ZeroMemory(outBuffer, new IntPtr(outBufferSize));
                }

                Int32 controlStatus;
                Int32 returned;
                controlStatus = NativeMethods.PerformDeviceIOControl(deviceHandle, controlCode,
                    bufferIn, outBuffer, outBufferSize, out returned);
                // On failure, bufferOut keeps the value passed in and is not decoded.
                if (controlStatus != NativeMethods.ERROR_SUCCESS)
                    return controlStatus;

                // Odczytywania pamięci do struktury.
                if (outBuffer != IntPtr.Zero)
                    bufferOut = Marshal.PtrToStructure(outBuffer, bufferOut.GetType());

                return controlStatus;
            }
            finally
            {
                // Freed on every path, including exceptions thrown during marshaling or decoding.
                if (outBuffer != IntPtr.Zero)
                    Marshal.FreeHGlobal(outBuffer);
            }
        }
    }


    /// <summary>
    /// Komponent umożliwia zamienienie numeru referencyjnego pliku na jego ścieżkę.
    /// </summary>
    /// <remarks>
    /// Komponent wymaga uruchomienia w uprzywilejowanym oknie programu i tylko na dyskach NTFS.
    /// </remarks>
    class FilePathCache : IDisposable
    {
        /// <summary>
        /// Maps a directory reference number to its volume-relative path. A null value marks a
        /// lookup that failed, so it is never retried.
        /// </summary>
        private readonly Dictionary<UInt64, String> _cache = new Dictionary<UInt64, String>();

        /// <summary>
        /// Every lookup runs under this lock. It also guards the single name buffer, which each
        /// lookup overwrites.
        /// </summary>
        private readonly Object _cacheLock = new Object();
        private readonly Dictionary<UInt64, Int32> _calls = new Dictionary<UInt64, Int32>();
        private readonly IntPtr _volumeHandle;
        /// <summary>
        /// Size in bytes of the shared name buffer. It holds a 4-byte length plus the UTF-16 name,
        /// so at most (512 - 4) / 2 = 254 characters fit.
        /// </summary>
        private const int MaxPathLength = 512;
        private readonly IntPtr _fileNameBufferPtr;
        private readonly string _unslashedRootPath;

        public FilePathCache(IntPtr volumeHandle, String unslashedRootPath)
        {
            _volumeHandle = volumeHandle;
            // Allocated once per cache and reused by every lookup. It is freed only in Dispose.
            _fileNameBufferPtr = Marshal.AllocHGlobal(MaxPathLength); 
            _unslashedRootPath = unslashedRootPath;
        }

        public void Dispose()
        {
            // Frees the shared name buffer. The volume handle belongs to the reader and is not
            // closed here.
            Marshal.FreeHGlobal(_fileNameBufferPtr);
        }

        /// <summary>
        /// Appends the volume-relative path for a reference number, or sets the builder to null
        /// when the path cannot be resolved. Results, including failures, are kept for the cache's
        /// lifetime.
        /// </summary>
        protected void GetFilePathDirect(UInt64 fileReferenceNumber, ref StringBuilder stringBuilder)
        {
            lock (_cacheLock)
            {
                // A cached null means an earlier failure. The builder is nulled so callers see an
                // unknown path without another native call.
                if (_cache.ContainsKey(fileReferenceNumber))
                {
                    if (_cache[fileReferenceNumber] == null)
                    {
                        stringBuilder = null;
                        return;
                    }
                    stringBuilder.Append(_cache[fileReferenceNumber]);
                    return;
                }

                // 8 bytes, because opening by file ID takes the raw 64-bit reference number as the
                // object name.
                UInt16 size = (UInt16)Marshal.SizeOf(fileReferenceNumber);

                IntPtr fileReferenceNumberPtr = Marshal.AllocHGlobal(size);  // Zarezerwowanie miejsca w pamięci na numer referencyjny pliku.
                Marshal.WriteInt64(fileReferenceNumberPtr, (Int64) fileReferenceNumber);

                UNICODE_STRING us = new UNICODE_STRING();       // U_S - UNICODE_STRING.
                // Length is in bytes, not characters. For a file ID name it covers exactly the
                // 8-byte number.
                us.Length = size;
                us.MaximumLength = size;
                us.Buffer = fileReferenceNumberPtr;

                IntPtr usPtr = Marshal.AllocHGlobal(Marshal.SizeOf(us));  // Tak samo, tylko dla struktury.
                Marshal.StructureToPtr(us, usPtr, true);

                OBJECT_ATTRIBUTES fileAttributes = new OBJECT_ATTRIBUTES();
                fileAttributes.ObjectName = usPtr;
                fileAttributes.Attributes = NativeMethods.OBJ_CASE_INSENSITIVE;
                fileAttributes.Length = Marshal.SizeOf(fileAttributes);
                // With FILE_OPEN_BY_FILE_ID, the ID is resolved relative to this volume handle.
                fileAttributes.RootDirectory = _volumeHandle;
                fileAttributes.SecurityDescriptor = IntPtr.Zero;
                fileAttributes.SecurityQualityOfService = IntPtr.Zero;

                IntPtr fileAttrPtr = Marshal.AllocHGlobal(Marshal.SizeOf(fileAttributes));
                Marshal.StructureToPtr(fileAttributes, fileAttrPtr, true);

                IntPtr handle;
                IO_STATUS_BLOCK iosb = new IO_STATUS_BLOCK();
                long allocSize = 0;

                // Opened read-only with backup intent, so folders the process could not normally
                // open are still resolved when it holds the backup privilege.
                int status = NativeMethods.NtCreateFile(out handle, FileAccess.Read, ref fileAttributes, ref iosb, ref allocSize, 0,
                        FileShare.ReadWrite, NativeMethods.FILE_OPEN,
                        NativeMethods.FILE_OPEN_BY_FILE_ID | NativeMethods.FILE_OPEN_FOR_BACKUP_INTENT, IntPtr.Zero, 0);

                // NtCreateFile returns a status where zero means success, matching ERROR_SUCCESS.
                // Each failure path frees the three allocations before it returns.
                if (status != NativeMethods.ERROR_SUCCESS)
                {
                    Marshal.FreeHGlobal(fileReferenceNumberPtr);
                    Marshal.FreeHGlobal(usPtr);
                    Marshal.FreeHGlobal(fileAttrPtr);
                    // Failure is cached too, so an inaccessible or deleted folder costs only one
                    // native call.
                    _cache.Add(fileReferenceNumber, null);
                    _calls.Add(fileReferenceNumber, 1);
                    stringBuilder = null;
                    return;
                }

                IntPtr buffer = _fileNameBufferPtr;
                IntPtr largeBuffer = IntPtr.Zero;
                // Fills the shared buffer with the file's name relative to the volume root.
                status = NativeMethods.NtQueryInformationFile(handle, ref iosb, _fileNameBufferPtr, MaxPathLength, NativeMethods.FILE_NAME_INFORMATION);      //Status to błąd z funkcji.
                // A name too long for the shared buffer is queried again into a buffer sized for
                // the largest name a UNICODE_STRING can carry.
                if (status == unchecked((int)0x80000005))
                {
                    const int LongNameBufferLength = 4 + UInt16.MaxValue;
                    largeBuffer = Marshal.AllocHGlobal(LongNameBufferLength);
                    buffer = largeBuffer;
                    status = NativeMethods.NtQueryInformationFile(handle, ref iosb, largeBuffer, LongNameBufferLength, NativeMethods.FILE_NAME_INFORMATION);
                }

                if (status != NativeMethods.ERROR_SUCCESS)
                {
                    Marshal.FreeHGlobal(largeBuffer);
                    Marshal.FreeHGlobal(fileReferenceNumberPtr);
                    Marshal.FreeHGlobal(usPtr);
                    Marshal.FreeHGlobal(fileAttrPtr);
                    // The handle is open at this point and must be closed on this failure path as
                    // well.
                    NativeMethods.CloseHandle(handle);
                    _cache.Add(fileReferenceNumber, null);
                    _calls.Add(fileReferenceNumber, 1);
                    stringBuilder = null;
                    return;
                }

                // Buffer layout: a 4-byte name length in bytes, then the UTF-16 characters. A
                // length of 20 yields 10 characters.
                Int32 length = Marshal.ReadInt32(buffer);
                NativeMethods.IncreasePointer(ref buffer, 4);
                string rawPath = Marshal.PtrToStringUni(buffer, length / 2);
                Marshal.FreeHGlobal(largeBuffer);

                // Appended after whatever the builder already holds, such as the root added by
                // GetRootedFilePath.
                stringBuilder.Append(rawPath);

                Marshal.FreeHGlobal(fileReferenceNumberPtr);
                Marshal.FreeHGlobal(usPtr);
                Marshal.FreeHGlobal(fileAttrPtr);
                NativeMethods.CloseHandle(handle);

                // Stored without any caller prefix, so rooted and unrooted lookups share one
                // entry.
                _cache.Add(fileReferenceNumber, rawPath);
                _calls.Add(fileReferenceNumber, 1);
            }
        }

        public void GetFilePath(UInt64 fileReferenceNumber, ref StringBuilder stringBuilder)
        {
            this.GetFilePathDirect(fileReferenceNumber, ref stringBuilder);
        }

        /// <summary>
        /// The root is appended before the lookup, so "C:" plus "\Dir" gives "C:\Dir". On failure
        /// the builder becomes null and the root is discarded with it.
        /// </summary>
        public void GetRootedFilePath(UInt64 fileReferenceNumber, ref StringBuilder stringBuilder)
        {
            stringBuilder.Append(_unslashedRootPath);
            this.GetFilePath(fileReferenceNumber, ref stringBuilder);
        }
    }
}
