/*
 * Builds a DownloadIfFile request that adds output options to the file id held by
 * DownloadFilePackage: file type, size, watermark, background colour and enlargement. After the
 * base fields, the wire layout is fileType, width, height, then the watermark, background and
 * enlarge flags. The watermark id and placement follow only when the watermark flag is set, and
 * the colour follows only when the background flag is set. The reading constructor and
 * GetRawPackage must keep exactly this order.
 */
namespace RSyncLib.DataPackages.InitTaskPackages.DownloadFilePackages
{
    public class DownloadIsFilePackage : DownloadFilePackage
    {
        public string fileType;
        public int width;
        public int height;
        public bool useWatermark;
        public long watermarkId;
        public string watermarkPlacement;
        public bool useBackground;
        public string color;
        public bool enlarge;

        public DownloadIsFilePackage(RawPackage package)
            : base(PackageTypes.DownloadIfFile, package)
        {
            fileType = package.ReadString();
            width = package.ReadInt32();
            height = package.ReadInt32();
            useWatermark = package.ReadBool();
            useBackground = package.ReadBool();
            enlarge = package.ReadBool();
            // The optional fields exist on the wire only when the flags read just above are true,
            // so the flags must be read first.
            if (useWatermark)
            {
                watermarkId = package.ReadInt64();
                watermarkPlacement = package.ReadString();
            }
            if (useBackground)
            {
                color = package.ReadString();
            }
        }

        public DownloadIsFilePackage(long fileId, string fileType, int width, int height, bool allowEnlargement, long watermarkId = -1, string watermarkPlacement = null, string color = null)
            : base(PackageTypes.DownloadIfFile, fileId)
        {
            this.width = width;
            this.height = height;
            this.fileType = fileType;
            enlarge = allowEnlargement;
            // Only a positive id turns the watermark on; the default -1, or 0, leaves it off, and
            // then neither the id nor the placement is written.
            this.useWatermark = (watermarkId > 0);
            this.watermarkId = watermarkId;
            if (useWatermark) this.watermarkPlacement = watermarkPlacement;
            // A null or empty colour means no background, and the colour string is then left out
            // of the package.
            this.useBackground = !(string.IsNullOrEmpty(color));
            if (this.useBackground) this.color = color;
        }

        internal override RawPackage GetRawPackage()
        {
            // The base writes its own fields first, which matches the base constructor consuming
            // them before this constructor's body reads the rest.
            RawPackage result = base.GetRawPackage();
            result.WriteString(fileType);
            result.WriteInt32(width);
            result.WriteInt32(height);
            result.WriteBool(useWatermark);
            result.WriteBool(useBackground);
            result.WriteBool(enlarge);
            if (useWatermark)
            {
                result.WriteInt64(this.watermarkId);
                result.WriteString(watermarkPlacement);
            }
            if (useBackground)
            {
                result.WriteString(color);
            }

            return result;
        }
    }
}
