/*
 * Collects up to ten payment, manage, batch and report request objects into one ordered batch. The
 * state is two parallel lists: m_MultipleCommandsRequestList holds the request objects, and
 * m_StringList holds a tag naming each object's type at the same index. Add, Insert, Update and
 * RemoveAt change both lists at the same position in one call, and Clear replaces both lists. The
 * GetAs methods check the tag before they cast. Out-of-range indexes and a full batch are reported
 * by a false return rather than by exceptions.
 */
using System;
using System.Runtime.InteropServices;
using POSLink;

namespace POSLink
{
    /// <summary>
    /// The fixed Guid gives the class a stable COM identity. AutoDual exposes its public members to
    /// COM clients through both IDispatch and a generated vtable interface, so reordering, adding
    /// or removing public members changes that interface.
    /// </summary>
    [Guid("D9CEE16E-84D1-4D2F-8673-5B490A7D8F93")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public class MultipleCommandsRequest
    { 
        /// <summary>
        /// These are the type tags stored in m_StringList, and each equals the namespace-qualified
        /// name of the class it marks. GetRequestType hands them back to callers, so changing a
        /// value changes what callers compare against.
        /// </summary>
        public const string PaymentRequestType = "POSLink.PaymentRequest";
        public const string ManageRequestType = "POSLink.ManageRequest";
        public const string BatchRequestType = "POSLink.BatchRequest";
        public const string ReportRequestType = "POSLink.ReportRequest";
        /// <summary>
        /// Add and Insert check this capacity. With Count at 9 an Add succeeds and raises Count to
        /// 10, and after that every Add and Insert returns false until an entry is removed. Update
        /// and RemoveAt never grow the list, so they skip this check.
        /// </summary>
        public const int MaxCount = 10;
        /// <summary>
        /// This field is typed as object so one list can hold all four request classes in batch
        /// order.
        /// </summary>
        private System.Collections.Generic.List<object> m_MultipleCommandsRequestList;
        /// <summary>
        /// Entry i names the class of entry i in the request list. The two lists must keep equal
        /// length, because the bounds checks below test only the request list and then index both.
        /// </summary>
        private System.Collections.Generic.List<string> m_StringList;

        /// <summary>
        /// The internal accessors return the live list, not a copy. Assigning through them replaces
        /// one list alone, so the other list must be kept in step or the tags no longer line up
        /// with the objects.
        /// </summary>
        internal System.Collections.Generic.List<object> MultipleCommandsRequestList
        {
            get
            {
                return this.m_MultipleCommandsRequestList;
            }
            set
            {
                this.m_MultipleCommandsRequestList = value;
            }
        }

        internal System.Collections.Generic.List<string> StringList
        {
            get
            {
                return this.m_StringList;
            }
            set
            {
                this.m_StringList = value;
            }
        }

        public MultipleCommandsRequest()
        {
            this.m_MultipleCommandsRequestList = new System.Collections.Generic.List<object>();
            this.m_StringList = new System.Collections.Generic.List<string>();
        }

        /// <summary>
        /// U1 marshals the bool to interop callers as a single byte. The item goes at the end of
        /// the batch, and false means the batch already holds MaxCount entries.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Add(ReportRequest item)
        {
            // The null test only matters if the internal setter assigned null. In that case the
            // Add, Insert, Update and RemoveAt methods all return false.
            if (this.m_MultipleCommandsRequestList != null && this.m_MultipleCommandsRequestList.Count < MaxCount)
            {
                this.m_MultipleCommandsRequestList.Add(item);
                this.m_StringList.Add(ReportRequestType);
                return true;
            }
            else
                return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Add(BatchRequest item)
        {
            if (this.m_MultipleCommandsRequestList != null && this.m_MultipleCommandsRequestList.Count < MaxCount)
            {
                this.m_MultipleCommandsRequestList.Add(item);
                this.m_StringList.Add(BatchRequestType);
                return true;
            }
            else
                return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Add(ManageRequest item)
        {
            // Besides the capacity check, a ManageRequest whose TransType is 9 is refused, here
            // and in the matching Insert and Update. Such a request therefore never enters the
            // batch. item must be non-null, because its TransType is read.
            if (this.m_MultipleCommandsRequestList != null && this.m_MultipleCommandsRequestList.Count < MaxCount && item.TransType != 9)
            {
                this.m_MultipleCommandsRequestList.Add(item);
                this.m_StringList.Add(ManageRequestType);
                return true;
            }
            else
                return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Add(PaymentRequest item)
        {
            if (this.m_MultipleCommandsRequestList != null && this.m_MultipleCommandsRequestList.Count < MaxCount)
            {
                this.m_MultipleCommandsRequestList.Add(item);
                this.m_StringList.Add(PaymentRequestType);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Inserts before an existing entry, so index must satisfy 0 &lt;= index &lt; Count. index
        /// == Count is refused, which means an empty batch rejects every Insert and appending must
        /// go through Add. Example: with Count 3, Insert(1, r) puts r at 1 and moves the old
        /// entries 1 and 2 to 2 and 3.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Insert(int index, ReportRequest item)
        {
            // The capacity test uses the count before insertion, so an insert is allowed up to a
            // resulting count of MaxCount.
            if (this.m_MultipleCommandsRequestList != null && index >= 0 && this.m_MultipleCommandsRequestList.Count > index && this.m_MultipleCommandsRequestList.Count < MaxCount)
            {
                this.m_MultipleCommandsRequestList.Insert(index, item);
                this.m_StringList.Insert(index, ReportRequestType);
                return true;
            }
            else
                return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Insert(int index, BatchRequest item)
        {
            if (this.m_MultipleCommandsRequestList != null && index >= 0 && this.m_MultipleCommandsRequestList.Count > index && this.m_MultipleCommandsRequestList.Count < MaxCount)
            {
                this.m_MultipleCommandsRequestList.Insert(index, item);
                this.m_StringList.Insert(index, BatchRequestType);
                return true;
            }
            else
                return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Insert(int index, ManageRequest item)
        {
            if (this.m_MultipleCommandsRequestList != null && index >= 0 && this.m_MultipleCommandsRequestList.Count > index && this.m_MultipleCommandsRequestList.Count < MaxCount && item.TransType != 9)
            {
                this.m_MultipleCommandsRequestList.Insert(index, item);
                this.m_StringList.Insert(index, ManageRequestType);
                return true;
            }
            else
                return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Insert(int index, PaymentRequest item)
        {
            if (this.m_MultipleCommandsRequestList != null && index >= 0 && this.m_MultipleCommandsRequestList.Count > index && this.m_MultipleCommandsRequestList.Count < MaxCount)
            {
                this.m_MultipleCommandsRequestList.Insert(index, item);
                this.m_StringList.Insert(index, PaymentRequestType);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Replaces the entry at an existing index and rewrites its tag, so a slot can change type,
        /// for example from a PaymentRequest to a ReportRequest. The count does not change, so
        /// there is no MaxCount test.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Update(int index, ReportRequest item)
        {
            if (this.m_MultipleCommandsRequestList != null && index >= 0 && this.m_MultipleCommandsRequestList.Count > index)
            {
                this.m_MultipleCommandsRequestList[index] = item;
                this.m_StringList[index] = ReportRequestType;
                return true;
            }
            else
                return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Update(int index, BatchRequest item)
        {
            if (this.m_MultipleCommandsRequestList != null && index >= 0 && this.m_MultipleCommandsRequestList.Count > index)
            {
                this.m_MultipleCommandsRequestList[index] = item;
                this.m_StringList[index] = BatchRequestType;
                return true;
            }
            else
                return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Update(int index, ManageRequest item)
        {
            if (this.m_MultipleCommandsRequestList != null && index >= 0 && this.m_MultipleCommandsRequestList.Count > index && item.TransType != 9)
            {
                this.m_MultipleCommandsRequestList[index] = item;
                this.m_StringList[index] = ManageRequestType;
                return true;
            }
            else
                return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Update(int index, PaymentRequest item)
        {
            if (this.m_MultipleCommandsRequestList != null && index >= 0 && this.m_MultipleCommandsRequestList.Count > index)
            {
                this.m_MultipleCommandsRequestList[index] = item;
                this.m_StringList[index] = PaymentRequestType;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Removes the object and its tag at the same index, so later entries shift down together.
        /// An index outside 0..Count-1 returns false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool RemoveAt(int index)
        {
            if (this.m_MultipleCommandsRequestList != null && index >= 0 && this.m_MultipleCommandsRequestList.Count > index)
            {
                this.m_MultipleCommandsRequestList.RemoveAt(index);
                this.m_StringList.RemoveAt(index);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Installs new empty lists instead of clearing the old ones. A list obtained earlier
        /// through the internal accessors keeps its contents, and lists that were set to null
        /// become usable again.
        /// </summary>
        public void Clear()
        {
            this.m_MultipleCommandsRequestList = new System.Collections.Generic.List<object>();
            this.m_StringList = new System.Collections.Generic.List<string>();
        }

        /// <summary>
        /// Returns one of the four tag constants for a valid index and an empty string otherwise.
        /// Callers can branch on the tag before calling the matching GetAs method.
        /// </summary>
        public string GetRequestType(int index)
        {
            if (this.m_MultipleCommandsRequestList != null && index >= 0 && this.m_MultipleCommandsRequestList.Count > index)
                return this.m_StringList[index];
            else
                return "";
        }

        public PaymentRequest GetAsPaymentRequest(int index)
        {
            // && short-circuits, so m_StringList is indexed only after the bounds check passes. A
            // tag mismatch yields null, so a null result can mean either a bad index or a
            // different request type.
            if (this.m_MultipleCommandsRequestList != null && index >= 0 && (this.m_MultipleCommandsRequestList.Count > index && this.m_StringList[index] == PaymentRequestType))
                return (PaymentRequest)this.m_MultipleCommandsRequestList[index];
            else
                return null;
        }

        public ManageRequest GetAsManageRequest(int index)
        {
            if (this.m_MultipleCommandsRequestList != null && index >= 0 && (this.m_MultipleCommandsRequestList.Count > index && this.m_StringList[index] == ManageRequestType))
                return (ManageRequest)this.m_MultipleCommandsRequestList[index];
            else
                return null;
        }

        public BatchRequest GetAsBatchRequest(int index)
        {
            if (this.m_MultipleCommandsRequestList != null && index >= 0 && (this.m_MultipleCommandsRequestList.Count > index && this.m_StringList[index] == BatchRequestType))
                return (BatchRequest)this.m_MultipleCommandsRequestList[index];
            else
                return null;
        }

        public ReportRequest GetAsReportRequest(int index)
        {
            if (this.m_MultipleCommandsRequestList != null && index >= 0 && (this.m_MultipleCommandsRequestList.Count > index && this.m_StringList[index] == ReportRequestType))
                return (ReportRequest)this.m_MultipleCommandsRequestList[index];
            else
                return null;
        }

        /// <summary>
        /// Returns -1 only when the request list was set to null through the internal setter. A new
        /// instance reports 0, and the count stays between 0 and MaxCount.
        /// </summary>
        public int Count
        {
            get
            {
                if (this.m_MultipleCommandsRequestList != null)
                    return this.m_MultipleCommandsRequestList.Count;
                else
                    return -1;
            }
        }
    }
}
