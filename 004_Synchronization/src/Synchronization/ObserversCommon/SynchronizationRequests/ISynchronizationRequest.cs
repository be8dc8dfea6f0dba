using GarraNia.Paths;
using System;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.ServiceModels.FileBackup;
using CoreStructure.TransferTasksManagement;
using Synchronization.ObserversCommon.Enums;

namespace Synchronization.ObserversCommon.SynchronizationRequests;

/// <summary>
/// A request to synchronize one local path. It is bound to a transfer group, tried until satisfied,
/// then unbound and disposed.
/// </summary>
public interface ISynchronizationRequest : IDisposable
{
    /// <summary>
    /// Właściwość zawiera rozwiązaną ścieżkę pliku lub katalogu zgłoszonego do synchronizacji
    /// </summary>
    IBardLocalPath LocalPath { get; }

    /// <summary>
    /// Właściwość zawiera przypisane zgłoszeniu drzewo zmian plików wchodzących w skład rozwiązywanego zgłoszenia.
    /// </summary>
    IQuickFSTree ChangesTree { get; }

    /// <summary>
    /// Właściwość zawiera stan zgłoszenia synchronizacji.
    /// </summary>
    SynchronizationRequestState State { get; }

    /// <summary>
    /// Właściwość zawiera grupę zbiorczego transferu przypisaną zgłoszeniu, dla którego
    /// nie zakończono jeszcze operacji synchronizacji.
    /// </summary>
    ITransferGroup BoundedGroup { get; }

    /// <summary>
    /// Metoda dokonująca związania zgłoszenia ze obiektem grupy potwierdzeń zbiorczego transferu.
    /// </summary>
    /// <param name="transferGroup">obiekt nowej grupy potwierdzeń</param>
    /// <param name="preparingHandle">Zmienna opcjonalna zawiera obiekt umożliwiający ręczne zakończenie tworzenia
    /// obiektu ITransferGroup. Jednym z wymogów ITransferGroupa jest, aby nie można było stwierdzić 
    /// całego jego sukcesu, jeżeli nie stworzono go w całkowitej postaci co do liczby zawartych obiektów
    /// ITransferTask.
    /// </param>
    void Bind(ITransferGroup transferGroup, ITransferGroupPreparingHandle preparingHandle);

    /// <summary>
    /// Metoda odpowiedzialna za realizację zgłoszenia synchronizacji
    /// </summary>
    /// <param name="token">Token transferu dla danego księgowania diffa</param>
    /// <param name="monitor">Monitor statusu zlecenia pozwala dodatkowo na pozyskanie tokena anulacji.
    /// </param>
    AfterSatisfactionTrying TrySatisfyRequest(ITransferToken token, IFileBackupStateMonitor monitor, PathExistenceCheckCache? pathExistenceCheckCache = null);

    /// <summary>
    /// Metoda dokonuje odwiązania obiektu grupy potwierdzeń zbiorczego transferu
    /// stanowiącego obiekt utrzymujący statystyki czy wszystkie pliki z zadania zdążyły
    /// być przekopiowane na miejsca wskazane.
    /// </summary>
    void Unbind();

    /// <summary>
    /// Used to drop requests already covered by another request.
    /// </summary>
    bool IsRedundantTo(ISynchronizationRequest request);

    /// <summary>
    /// Narrows this request using the given change tree.
    /// </summary>
    void SiftRequest(IQuickFSTree quickFsTree);
}
