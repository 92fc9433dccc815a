/*
 * Holds the settings of one particle emitter and moves them to and from XML. Read fills every
 * field from the child elements of the given element. Write creates a ParticleEmitter element
 * under the parent and writes the same fourteen values back, and the properties expose the fields
 * for editing. Read and Write use the same child names, so an emitter written by Write can be read
 * back by Read. Element creation, text handling and type conversion come from the PersistentObject
 * helpers; this class only maps child names to fields.
 */
namespace DropTeamEditor {
    using System.Xml;
    public class ParticleEmitter : PersistentObject {
        /// <summary>
        /// Holds the filename text exactly as it appears in the ParticleFilename element; the grid
        /// form stores only the bare file name here.
        /// </summary>
        string mParticleFilename;
        float mInitialDiameter = 0.0f;
        float mFadeRate = 0.0f;
        float mGrowRate = 0.0f;
        bool mUseRandomInternalTextures = false;
        Vec3 mEmissionDirection;
        float mSpread = 0.0f;
        float mEmissionRate = 0.0f;
        float mEmissionSpeed = 0.0f;
        Vec3 mPosition;
        float mPositionVariance = 0.0f;
        float mAveragePeriod = 0.0f;
        float mAverageDuration = 0.0f;
        float mInitialAlphaFadeRate = 0.0f;
        public ParticleEmitter() {
        }
        /// <summary>
        /// Reads each field from the child of rootElement with the matching name, one helper call
        /// per field, in the same order as the fields are declared. UseRandomInternalTextures and
        /// PositionVariance are the only two calls that pass false as the third argument; every
        /// other call passes true.
        /// </summary>
        public override void Read(XmlElement rootElement) {
            mParticleFilename = GetChildText(rootElement, "ParticleFilename", true);
            mInitialDiameter = GetChildFloat(rootElement, "InitialDiameter", true);
            mFadeRate = GetChildFloat(rootElement, "FadeRate", true);
            mGrowRate = GetChildFloat(rootElement, "GrowRate", true);
            mUseRandomInternalTextures = GetChildBool(rootElement, "UseRandomInternalTextures", false);
            mEmissionDirection = GetChildVec3(rootElement, "EmissionDirection", true);
            mSpread = GetChildFloat(rootElement, "Spread", true);
            mEmissionRate = GetChildFloat(rootElement, "EmissionRate", true);
            mEmissionSpeed = GetChildFloat(rootElement, "EmissionSpeed", true);
            mPosition = GetChildVec3(rootElement, "Position", true);
            mPositionVariance = GetChildFloat(rootElement, "PositionVariance", false);
            mAveragePeriod = GetChildFloat(rootElement, "AveragePeriod", true);
            mAverageDuration = GetChildFloat(rootElement, "AverageDuration", true);
            mInitialAlphaFadeRate = GetChildFloat(rootElement, "InitialAlphaFadeRate", true);
        }
        /// <summary>
        /// Writes every field as a child of a new ParticleEmitter element, including
        /// UseRandomInternalTextures and PositionVariance, so both always appear in saved output
        /// even though Read passes false for them. The child names must stay identical to those in
        /// Read for a saved emitter to load again.
        /// </summary>
        public override void Write(XmlElement parent) {
            XmlElement element = CreateElement(parent, "ParticleEmitter");
            Write(element, "ParticleFilename", mParticleFilename);
            Write(element, "InitialDiameter", mInitialDiameter);
            Write(element, "FadeRate", mFadeRate);
            Write(element, "GrowRate", mGrowRate);
            Write(element, "UseRandomInternalTextures", mUseRandomInternalTextures);
            Write(element, "EmissionDirection", mEmissionDirection);
            Write(element, "Spread", mSpread);
            Write(element, "EmissionRate", mEmissionRate);
            Write(element, "EmissionSpeed", mEmissionSpeed);
            Write(element, "Position", mPosition);
            Write(element, "PositionVariance", mPositionVariance);
            Write(element, "AveragePeriod", mAveragePeriod);
            Write(element, "AverageDuration", mAverageDuration);
            Write(element, "InitialAlphaFadeRate", mInitialAlphaFadeRate);
        }
        /// <summary>
        /// This is the only property that carries attributes.
        /// </summary>
        [Filename(true), Required(true)]
        public string ParticleFilename {
            get { return mParticleFilename; }
            set { mParticleFilename = value; }
        }
        public float InitialDiameter {
            get { return mInitialDiameter; }
            set { mInitialDiameter = value; }
        }       
        public float FadeRate {
            get { return mFadeRate; }
            set { mFadeRate = value; }
        }       
        public float GrowRate {
            get { return mGrowRate; }
            set { mGrowRate = value; }
        }       
        public bool UseRandomInternalTextures {
            get { return mUseRandomInternalTextures; }
            set { mUseRandomInternalTextures = value; }
        }       
        /// <summary>
        /// The grid form shows Vec3 values as text from ToString and turns them back into Vec3 with
        /// ConvertDBVec3 when it saves.
        /// </summary>
        public Vec3 EmissionDirection {
            get { return mEmissionDirection; }
            set { mEmissionDirection = value; }
        }
        public float Spread {
            get { return mSpread; }
            set { mSpread = value; }
        }
        public float EmissionRate {
            get { return mEmissionRate; }
            set { mEmissionRate = value; }
        }
        public float EmissionSpeed {
            get { return mEmissionSpeed; }
            set { mEmissionSpeed = value; }
        }
        public Vec3 Position {
            get { return mPosition; }
            set { mPosition = value; }
        }
        public float PositionVariance {
            get { return mPositionVariance; }
            set { mPositionVariance = value; }
        }
        public float AveragePeriod {
            get { return mAveragePeriod; }
            set { mAveragePeriod = value; }
        }
        public float AverageDuration {
            get { return mAverageDuration; }
            set { mAverageDuration = value; }
        }
        public float InitialAlphaFadeRate {
            get { return mInitialAlphaFadeRate; }
            set { mInitialAlphaFadeRate = value; }
        }
    }
}
