/*
 * Typed errors for store failures, all derived from VirtualStoreException so a caller can handle
 * them together or one by one. Each subclass only passes its message up.
 * ExtractVirtualStoreException picks the subclass from the reply's type name, and the handler
 * passes the result to callbacks as a value rather than throwing it.
 */
namespace Evsarix.VirtualStore {
	public class VirtualStoreException : EvsarixException {
		public VirtualStoreException(string str) : base(str) {
		}
	}
	public class VirtualStoreIapAppStoreSkuNotAvailableException : VirtualStoreException {
		public VirtualStoreIapAppStoreSkuNotAvailableException(string msg) : base(msg) {
		}
	}
	public class VirtualStoreIapBadReceiptException : VirtualStoreException {
		public VirtualStoreIapBadReceiptException(string msg) : base(msg) {
		}
	}
	public class VirtualStoreIapPackageIdNotAvailableException : VirtualStoreException {
		public VirtualStoreIapPackageIdNotAvailableException(string msg) : base(msg) {
		}
	}
	public class VirtualStoreIapPaymentNotAllowedException : VirtualStoreException {
		public VirtualStoreIapPaymentNotAllowedException(string msg) : base(msg) {
		}
	}
	public class VirtualStoreIapRestoreException : VirtualStoreException {
		public VirtualStoreIapRestoreException(string msg) : base(msg) {
		}
	}
	public class VirtualStoreProductNotFoundException : VirtualStoreException {
		public VirtualStoreProductNotFoundException(string msg) : base(msg) {
		}
	}
	public class VirtualStoreProductPackageNotFoundException : VirtualStoreException {
		public VirtualStoreProductPackageNotFoundException(string msg) : base(msg) {
		}
	}
}
