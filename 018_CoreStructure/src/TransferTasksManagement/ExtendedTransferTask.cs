/*
 * Defines the states an extended transfer task can be in, one class per state. Each class holds no
 * data and has an Accept method that hands itself to a visitor. ExtendedTTStates holds one shared
 * instance of each state, so code can reuse them instead of creating new ones.
 */
using System;
using System.Net.NetworkInformation;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.MultiTaskTransferInformation;

namespace CoreStructure.TransferTasksManagement
{
    public static class ExtendedTTStates
    {
        /// <summary>
        /// Shared instances; the state classes hold no fields, so one object per state is enough.
        /// </summary>
        public static Waiting Waiting = new Waiting();
        public static Connecting Connecting = new Connecting();
        public static WaitingForStream WaitingForStream = new WaitingForStream();
        public static EvaluatingStreamSize EvaluatingStreamSize = new EvaluatingStreamSize();
        public static Transfering Transfering = new Transfering();
        public static Completed Completed = new Completed();
        public static Stopped Stopped = new Stopped();
    }

    [Serializable]
    public class Waiting : ExtendedTTState
    {
        public void Accept(ExtendedTTStateVisitor visitor)
        {
            // Here this has the static type Waiting, so the Visit overload is bound at compile
            // time for each state class. Each class below repeats this, letting the visitor learn
            // the concrete state without type checks.
            visitor.Visit(this);
        }
    }

    [Serializable]
    public class Connecting : ExtendedTTState
    {
        public void Accept(ExtendedTTStateVisitor visitor)
        {
            visitor.Visit(this);
        }
    }

    [Serializable]
    public class WaitingForStream : ExtendedTTState
    {
        public void Accept(ExtendedTTStateVisitor visitor)
        {
            visitor.Visit(this);
        }
    }

    [Serializable]
    public class EvaluatingStreamSize : ExtendedTTState
    {
        public void Accept(ExtendedTTStateVisitor visitor)
        {
            visitor.Visit(this);
        }
    }

    [Serializable]
    public class Transfering : ExtendedTTState
    {
        public void Accept(ExtendedTTStateVisitor visitor)
        {
            visitor.Visit(this);
        }
    }

    [Serializable]
    public class Completed : ExtendedTTState
    {
        public void Accept(ExtendedTTStateVisitor visitor)
        {
            visitor.Visit(this);
        }
    }

    [Serializable]
    public class Stopped : ExtendedTTState
    {
        public void Accept(ExtendedTTStateVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
